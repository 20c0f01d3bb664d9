using System.Web;

namespace FT
{
    /// <summary>
    /// Helpers about the request.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// True for a phone or a tablet browser.
        /// </summary>
        public static bool IsMobileDevice()
        {
            string strAgent = UserAgent();
            return IsTabletDevice() || strAgent.Contains("mobile") || strAgent.Contains("android") || strAgent.Contains("iphone");
        }

        /// <summary>
        /// True for a tablet browser.
        /// </summary>
        public static bool IsTabletDevice()
        {
            string strAgent = UserAgent();
            return strAgent.Contains("ipad") || strAgent.Contains("tablet") || (strAgent.Contains("android") && !strAgent.Contains("mobile"));
        }

        private static string UserAgent()
        {
            return (HttpContext.Current.Request.UserAgent ?? "").ToLower();
        }
    }
}
