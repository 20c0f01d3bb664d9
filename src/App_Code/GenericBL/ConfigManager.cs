/*
 * Exposes order entry appSettings as static properties that read the configuration again on every
 * access, with no caching; each string property returns null when its key is absent.
 */
using System;
using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// Order entry settings, read from the appSettings of Web.config.
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// A missing key gives 0 through Convert.ToInt32(null), while non-numeric text throws
        /// FormatException.
        /// </summary>
        public static int CONST_BSEDQ_ALLOWED
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["CONST_BSEDQ_ALLOWED"]); }
        }

        public static string STOPLOSS_ENHANCEMENT_FLAG
        {
            get { return ConfigurationManager.AppSettings["STOPLOSS_ENHANCEMENT_FLAG"]; }
        }

        public static string MARGINPLUS_PROTPERC
        {
            get { return ConfigurationManager.AppSettings["MARGINPLUS_PROTPERC"]; }
        }

        public static string VERSION_IS_SP16B
        {
            get { return ConfigurationManager.AppSettings["VERSION_IS_SP16B"]; }
        }
    }
}
