/*
 * Holds a replaceable static logging callback that falls back to a method that discards the
 * message whenever nothing is assigned.
 */
namespace BrareNia
{
    public class WriteLogContext
    {

        private static System.Action<string> mWriteLog;
        public static System.Action<string> WriteLog
        {
            get
            {
                // Assigning null is undone on the next read, so WriteLog is never null for
                // callers.
                if (mWriteLog == null)
                    mWriteLog = _WriteLog;
                return mWriteLog;
            }
            set
            {
                mWriteLog = value;
            }
        }

        private static void _WriteLog(string mess)
        {

        }
    }
}
