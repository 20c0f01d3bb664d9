using System.Configuration;

namespace FT.TradingBL
{
    /// <summary>
    /// Connection details of the logged in user, from the connectionStrings of Web.config.
    /// </summary>
    public class UserInfo
    {
        public string OMConString = ConfigurationManager.ConnectionStrings["OMConString"].ConnectionString;
        public string OFConString = ConfigurationManager.ConnectionStrings["OFConString"].ConnectionString;
        public string WEBADMINConString = ConfigurationManager.ConnectionStrings["WEBADMINConString"].ConnectionString;
    }
}
