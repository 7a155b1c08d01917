using System;
using System.IO;
using System.Windows.Forms;

namespace CALRIVEX.Lib.WriteLog
{
    /// <summary>
    /// Level written with each log line.
    /// </summary>
    public enum LogLevel
    {
        CALL,
        FUNCTION,
        INFO,
        ERROR
    }

    /// <summary>
    /// Appends time-stamped lines to the log file in the log folder beside the program. The status
    /// thread and the UI thread both write, so each write holds one lock shared by all instances.
    /// </summary>
    public class ClsOutputLog
    {
        private const string LOG_PATH = "log";
        private const string LOG_FILE = "ServerStatusMonitor.log";
        private static readonly object lockObj = new object();

        public void OutputLog(string strMessage, LogLevel level)
        {
            string strFileDir = Application.StartupPath + "\\" + LOG_PATH + "\\";
            string strLine = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " [" + level + "] " + strMessage;

            lock (lockObj)
            {
                Directory.CreateDirectory(strFileDir);
                File.AppendAllText(strFileDir + LOG_FILE, strLine + Environment.NewLine);
            }
        }
    }
}
