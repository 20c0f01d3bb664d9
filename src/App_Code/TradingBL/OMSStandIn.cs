// Stand-in for the trading server's databases (order management system and exchange gateways),
// which are not part of this program: the DataSet file that the connection strings name
// (stubs/OMS.xml), read once into memory. Orders are written into that copy only.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;

namespace FT.TradingBL
{
    public class OMSStandIn
    {
        private static readonly Dictionary<string, DataSet> dDatabases = new Dictionary<string, DataSet>();

        /// <summary>
        /// The tables Scrip, MarketStatus, Users and Orders of the stand-in that the connection string names.
        /// </summary>
        public static DataSet GetDatabase(string strConString)
        {
            string strFile = Path.GetFullPath(Path.Combine(HttpRuntime.AppDomainAppPath, strConString));
            lock (dDatabases)
            {
                DataSet dsDatabase;
                if (!dDatabases.TryGetValue(strFile, out dsDatabase))
                {
                    dsDatabase = new DataSet();
                    dsDatabase.ReadXml(strFile);
                    dDatabases[strFile] = dsDatabase;
                }
                return dsDatabase;
            }
        }
    }
}
