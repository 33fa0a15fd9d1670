/*
 * Runs Controller requests inside a live Windows Forms message loop. Each test checks the finish
 * or error text that arrives and confirms it is delivered on the Form's UI thread. RunOnForm owns
 * that thread: it builds the Form and the Controller there and starts the request from the Shown
 * event. Whichever handler fires closes the Form, which ends Application.Run and lets the thread
 * finish.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	// Requests run on the thread pool and report to a real Form, on the Form's own thread.
	public class ControllerTests
	{
		// Shows a Form, starts the request once it is shown, and returns the finish or error
		// message that reached it, and whether it came on the Form's thread.
		static Tuple<string, bool> RunOnForm(Action<Controller> start)
		{
			string message = null;
			bool onFormThread = false;
			// Windows Forms needs a single-threaded apartment, so the Form is created and run on a
			// dedicated STA thread. Application.Run blocks that thread until the Form closes.
			Thread ui = new Thread(() =>
			{
				Form form = new Form();
				int formThread = Thread.CurrentThread.ManagedThreadId;
				FinishNotifyHandler finish = (sender, s) =>
				{
					message = s;
					onFormThread = Thread.CurrentThread.ManagedThreadId == formThread;
					form.Close();
				};
				ErrorMsgNotifyHandler error = (sender, e) =>
				{
					message = "error: " + e.Msg;
					onFormThread = Thread.CurrentThread.ManagedThreadId == formThread;
					form.Close();
				};
				ProgressNotifyHandler progress = (sender, p) => { };
				Controller controller = new Controller(form, progress, finish, error);
				// Starting from Shown means the message loop is already running when the request
				// begins, so anything posted back to the Form can be processed.
				form.Shown += (o, e) => start(controller);
				Application.Run(form);
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			// A two-minute limit keeps a request that never reports from hanging the run. message
			// and onFormThread are read only after Join, so the writes made on the UI thread are
			// complete.
			Assert.True(ui.Join(TimeSpan.FromMinutes(2)));
			return Tuple.Create(message, onFormThread);
		}

		[Fact]
		public void SqlServerRequestReportsItsFinishToTheForm()
		{
			string source = Fixture.NewName("srv"), target = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(source, "Projects", Fixture.MsSqlProject);
			Fixture.Run(Fixture.Sql(target, "master"), "CREATE DATABASE [Projects]");
			MSSqlDB engine = new MSSqlDB(Fixture.SqlProject(source, "Projects", "T000001", "guid-alpha"), Fixture.SqlProject(target, "Projects", "", "guid-alpha"));

			var result = RunOnForm(controller => controller.ProcessRequest(RequestType.MSSql2MSSql, engine));

			// The tuple compares the exact finish text and, in the same step, that it arrived on
			// the Form's thread.
			Assert.Equal(Tuple.Create("Copy SQL 2 SQL Finised", true), result);
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(Fixture.Sql(target, "Projects"), "SELECT COUNT(*) FROM T000000_T_WELL")));
		}

		[Fact]
		public void AMissingSourceReportsAnErrorToTheForm()
		{
			string server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			// The Access source points at a folder that was never created, so the request has to
			// fail and take the error path.
			SMTDB smtdb = new SMTDB(Fixture.AccessProjectCopy(Path.Combine(Fixture.Root, "missing"), "Alpha"), Fixture.SqlProject(server, "Projects", "", "guid-alpha"));

			var result = RunOnForm(controller => controller.ProcessRequest(smtdb));

			Assert.StartsWith("error: ", result.Item1);
			Assert.True(result.Item2);
		}
	}
}
