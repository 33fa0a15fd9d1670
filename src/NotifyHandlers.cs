/*
 * Declares delegate signatures for finish, error and progress notices, each twice; the ...2 forms
 * share their twins' shape but are separate delegate types.
 */
using System.Windows.Forms;

namespace CyraVan.DBCopy
{
	// declare event related handlers...
	public delegate void FinishNotifyHandler( object sender, string s );
	public delegate void ErrorMsgNotifyHandler( object sender, ErrorMsgArgs e );
	public delegate void ProgressNotifyHandler( object sender, ProgressArgs e );
	
	public delegate void FinishNotifyHandler2( object sender, string s );
	public delegate void ErrorMsgNotifyHandler2( object sender, ErrorMsgArgs e );
	public delegate void ProgressNotifyHandler2( object sender, ProgressArgs e );
}
