/*
 * Holds the signed-in user's identifiers, privileges and connection strings as public fields,
 * filled by SessionManager and kept in the session.
 */
using System.Collections.Generic;

namespace FT.TradingBL
{
    /// <summary>
    /// The logged in user and the privileges the order entry reads.
    /// </summary>
    public class User
    {
        public string UserId;
        public long LoginAllowed;
        public string ManagerVersion;
        public string UserProduct;
        public int LoginMode;
        public string ProductAllowedForUser;
        public string CRPProductTypesAllowed;
        public bool MarginPlusAllowed;
        public bool IsNSEFAOCOLAllowed;
        public int MCXSXEQ_DQPerc;
        public int MCXSXFAO_DQPerc;
        public string NSEEQParticipantID;
        public string NSEDERVParticipantID;
        public int BSEPartType;
        public List<string> LstMCXSXFIMInstruments = new List<string>();
        /// <summary>
        /// Keyed by the number before the equals sign in each stored pair, valued by the number
        /// after it.
        /// </summary>
        public Dictionary<int, int> MarketProtectionPercentage = new Dictionary<int, int>();
        /// <summary>
        /// Created with the user, so a missing connection string name throws when a User is
        /// constructed.
        /// </summary>
        public UserInfo UserInfo = new UserInfo();
    }
}
