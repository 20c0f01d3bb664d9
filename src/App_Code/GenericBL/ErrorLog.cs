/*
 * Appends one timestamped line per exception, optionally followed by its stack trace, to a file
 * under the site root; each OrderEntry method calls it from its catch block before replying with
 * the GM1 message.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// Appends errors to the log file that the appSetting ERROR_LOG_FILE names (relative to the site).
    /// </summary>
    public class ErrorLog
    {
        private static readonly object objLock = new object();

        public static void WriteLog(string strModule, string strMethod, string strStackTraceStatus, Exception ex)
        {
            // Any failure, such as a missing setting or an unwritable file, is swallowed, so
            // logging never throws into the caller.
            try
            {
                string strFile = Path.Combine(HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings["ERROR_LOG_FILE"]);
                string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strModule + "." + strMethod + ": " + ex.Message;
                // Only the exact, case-sensitive text ON adds the stack trace.
                if (strStackTraceStatus == "ON")
                {
                    strLine = strLine + Environment.NewLine + ex.StackTrace;
                }
                // Serializes appends from concurrent requests in this process.
                lock (objLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                    File.AppendAllText(strFile, strLine + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
