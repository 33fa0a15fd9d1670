/*
 * Event data that carries an error report as three strings: the object name, the method name and
 * the message text. Each constructor fills a leading subset of these in that order and leaves the
 * rest null. The settable properties let whoever raises or handles the event change any field
 * afterwards.
 */
using System;

namespace CyraVan.DBCopy
{
    public class ErrorMsgArgs : System.EventArgs
    {
        private string mObjectName;
        private string mMethodName;
        private string mMsg;

        public ErrorMsgArgs()
        {
        }

        public ErrorMsgArgs(string ObjectName)
        {
            mObjectName = ObjectName;
        }

        public ErrorMsgArgs(string ObjectName, string MethodName)
        {
            mObjectName = ObjectName;
            mMethodName = MethodName;
        }

        public ErrorMsgArgs(string ObjectName, string MethodName, string Msg)
        {
            mObjectName = ObjectName;
            mMethodName = MethodName;
            mMsg = Msg;
        }

        public string ObjectName
        {
            get { return mObjectName; }
            set { mObjectName = value; }
        }

        public string MethodName
        {
            get { return mMethodName; }
            set { mMethodName = value; }
        }

        public string Msg
        {
            get { return mMsg; }
            set { mMsg = value; }
        }
    }
}
