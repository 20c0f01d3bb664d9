using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// Settings common to all the modules, read from the appSettings of Web.config.
    /// </summary>
    public class GenericConfigManager
    {
        /// <summary>
        /// ON when the error log should hold the stack trace of an exception.
        /// </summary>
        public static string EXCEPTION_STACKTRACE_STATUS
        {
            get { return ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]; }
        }
    }
}
