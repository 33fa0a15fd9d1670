/*
 * Runs database copy jobs on thread-pool threads and relays their progress, finish and error
 * events back to a form's UI thread. A caller builds a Controller around a form and up to three
 * delegates, then passes a copy object to ProcessRequest, which returns at once after queuing a
 * worker. The worker casts the object to the database class the request calls for, subscribes the
 * three private handlers to its events and runs one copy method. Each handler hands its arguments
 * to the form with BeginInvoke, so the caller's delegates run on the form's thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using CyraVan.Utils;
using UtilCommon;

namespace CyraVan.DBCopy
{
    // sender will handle events on its dedicated thread
    public class Controller
    {
        /// <summary>
        /// The form whose thread runs the delegates; BeginInvoke on it needs the form's window
        /// handle to exist when an event fires.
        /// </summary>
        private ContainerControl mSender;
        /// <summary>
        /// Invoked with (sender, ProgressArgs), so its signature must take exactly those two
        /// arguments; a delegate not given to a constructor stays null.
        /// </summary>
        private Delegate mProgressDelegate;
        private Delegate mFinishDelegate;
        private Delegate mErrorDelegate;

        public Controller(Form owner)
        {
            mSender = owner;
        }

        /// <summary>
        /// The overloads fill the delegates in the order progress, finish, error, so a later one
        /// cannot be set without the earlier ones.
        /// </summary>
        public Controller(Form owner, Delegate ProgressDelegate)
        {
            mSender = owner;
            mProgressDelegate = ProgressDelegate;
        }

        public Controller(Form owner, Delegate ProgressDelegate, Delegate FinishDelegate)
        {
            mSender = owner;
            mProgressDelegate = ProgressDelegate;
            mFinishDelegate = FinishDelegate;
        }

        public Controller(Form owner, Delegate ProgressDelegate, Delegate FinishDelegate, Delegate ErrorDelegate)
        {
            mSender = owner;
            mProgressDelegate = ProgressDelegate;
            mFinishDelegate = FinishDelegate;
            mErrorDelegate = ErrorDelegate;
        }

        /// <summary>
        /// Returns as soon as the job is queued; the copy and every event it raises happen on a
        /// pool thread. The object must be an SMTDB or the cast in GenericCopyWorker fails on that
        /// thread.
        /// </summary>
        public void ProcessRequest(object DBCopyObj)
        {
            // queue it to thread pool
            ThreadPool.QueueUserWorkItem(new WaitCallback(GenericCopyWorker), DBCopyObj);
        }

        /// <summary>
        /// Handlers are attached every time a job runs, so passing the same object twice delivers
        /// each event twice; they are attached before Copy starts so no early event is missed.
        /// </summary>
        private void GenericCopyWorker(object DBCopyObj)
        {
            SMTDB db = (SMTDB)DBCopyObj;
            db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
            db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
            db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

            db.Copy();
        }

        /// <summary>
        /// The request picks the worker, and the worker fixes the type DBCopyObj must have: MSSqlDB
        /// for copies into SQL Server, OracleDB for copies into Oracle, AccessDB for copies into
        /// Access. For example Oracle2Access needs an AccessDB and runs CopyOracleDB2AccessDB.
        /// Values with no case of their own fall back to the generic SMTDB copy.
        /// </summary>
        public void ProcessRequest(RequestType req, object DBCopyObj)
        {
            // queue it to thread pool
            switch (req)
            {
                case RequestType.Access2MSSql:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Access2MSSqlWorker), DBCopyObj);
                    break;
                case RequestType.Oracle2MSSql:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Oracle2MSSqlWorker), DBCopyObj);
                    break;
                case RequestType.MSSql2MSSql:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(MSSql2MSSqlWorker), DBCopyObj);
                    break;
                case RequestType.Access2Oracle:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Access2OracleWorker), DBCopyObj);
                    break;
                case RequestType.MSSql2Oracle:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(MSSql2OracleWorker), DBCopyObj);
                    break;
                case RequestType.Oracle2Oracle:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Oracle2OracleWorker), DBCopyObj);
                    break;
                case RequestType.MSSql2Access:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(MSSql2AccessWorker), DBCopyObj);
                    break;
                case RequestType.Oracle2Access:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Oracle2AccessWorker), DBCopyObj);
                    break;
                case RequestType.Access2Access:
                    break;
                default:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(GenericCopyWorker), DBCopyObj);
                    break;
            }
        }


        /// <summary>
        /// Every typed worker follows this pattern: cast, subscribe the three handlers, run one
        /// copy method. An exception, including an InvalidCastException from a wrong object type,
        /// is rethrown on the pool thread, where no caller can catch it.
        /// </summary>
        private void Access2MSSqlWorker(object DBCopyObj)
        {
            try
            {
                MSSqlDB db = (MSSqlDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyAccess2Sql();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Oracle2MSSqlWorker(object DBCopyObj)
        {
            try
            {
                MSSqlDB db = (MSSqlDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyOracle2Sql();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void MSSql2MSSqlWorker(object DBCopyObj)
        {
            try
            {
                MSSqlDB db = (MSSqlDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopySql2Sql();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Access2OracleWorker(object DBCopyObj)
        {
            try
            {
                OracleDB db = (OracleDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyAccessDB2OracleDB();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void MSSql2OracleWorker(object DBCopyObj)
        {
            try
            {
                OracleDB db = (OracleDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyMSSqlDB2OracleDB();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Oracle2OracleWorker(object DBCopyObj)
        {
            try
            {
                OracleDB db = (OracleDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyOracleDB2OracleDB();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void MSSql2AccessWorker(object DBCopyObj)
        {
            try
            {
                AccessDB db = (AccessDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyMSSqlDB2AccessDB();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Oracle2AccessWorker(object DBCopyObj)
        {
            try
            {
                AccessDB db = (AccessDB)DBCopyObj;
                db.ProgessNotify += new ProgressNotifyHandler(MyNotifyHandler);
                db.FinishNotify += new FinishNotifyHandler(MyFinishHandler);
                db.ErrorMsgNotify += new ErrorMsgNotifyHandler(MyErrorMsgHandler);

                db.CopyOracleDB2AccessDB();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        // this thread routine will be invoked in non-gui thread
        // we need to switch it back to our dedicated gui thread, 
        // which hold all our forms
        private void MyNotifyHandler(object sender, ProgressArgs p)
        {
            // BeginInvoke does not wait, so the copy keeps running while the form handles the
            // update; sender and p become the delegate's two arguments.
            mSender.BeginInvoke(mProgressDelegate, sender, p);
        }

        private void MyFinishHandler(object sender, string s)
        {
            // The finish delegate receives the sender and the message string s unchanged.
            mSender.BeginInvoke(mFinishDelegate, sender, s);
        }

        private void MyErrorMsgHandler(object sender, ErrorMsgArgs e)
        {
            // Only errors reported through this event reach the form this way; exceptions thrown
            // by the copy methods do not pass through here.
            mSender.BeginInvoke(mErrorDelegate, sender, e);
        }
    }
}
