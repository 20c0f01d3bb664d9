using System;
using System.Configuration;
using System.Data;
using System.Web;
using FT.TradingBL;

namespace FT
{
    /// <summary>
    /// Keeps the logged in user in the session.
    /// </summary>
    public class SessionManager
    {
        /// <summary>
        /// The user in the session. The site's login page is not part of this program: when the session
        /// has no user, a sign-in stand-in signs in the user that the appSetting LOGIN_USERID names,
        /// from the Users table of the stand-in for the trading server's databases.
        /// </summary>
        public static User GetLoggedinUser
        {
            get
            {
                User objUser = (User)HttpContext.Current.Session["LoggedinUser"];
                if (objUser == null)
                {
                    objUser = new User();
                    DataRow drUser = OMSStandIn.GetDatabase(objUser.UserInfo.WEBADMINConString).Tables["Users"].Select("UserId = '" + ConfigurationManager.AppSettings["LOGIN_USERID"] + "'")[0];
                    objUser.UserId = drUser["UserId"].ToString();
                    objUser.LoginAllowed = Convert.ToInt64(drUser["LoginAllowed"]);
                    objUser.ManagerVersion = drUser["ManagerVersion"].ToString();
                    objUser.UserProduct = drUser["UserProduct"].ToString();
                    objUser.LoginMode = Convert.ToInt32(drUser["LoginMode"]);
                    objUser.ProductAllowedForUser = drUser["ProductAllowedForUser"].ToString();
                    objUser.CRPProductTypesAllowed = drUser["CRPProductTypesAllowed"].ToString();
                    objUser.MarginPlusAllowed = Convert.ToBoolean(drUser["MarginPlusAllowed"]);
                    objUser.IsNSEFAOCOLAllowed = Convert.ToBoolean(drUser["IsNSEFAOCOLAllowed"]);
                    objUser.MCXSXEQ_DQPerc = Convert.ToInt32(drUser["MCXSXEQ_DQPerc"]);
                    objUser.MCXSXFAO_DQPerc = Convert.ToInt32(drUser["MCXSXFAO_DQPerc"]);
                    objUser.NSEEQParticipantID = drUser["NSEEQParticipantID"].ToString();
                    objUser.NSEDERVParticipantID = drUser["NSEDERVParticipantID"].ToString();
                    objUser.BSEPartType = Convert.ToInt32(drUser["BSEPartType"]);
                    objUser.LstMCXSXFIMInstruments.AddRange(drUser["MCXSXFIMInstruments"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    foreach (string strPerc in drUser["MarketProtectionPercentage"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] strParts = strPerc.Split('=');
                        objUser.MarketProtectionPercentage[Convert.ToInt32(strParts[0])] = Convert.ToInt32(strParts[1]);
                    }
                    HttpContext.Current.Session["LoggedinUser"] = objUser;
                }
                return objUser;
            }
        }
    }
}
