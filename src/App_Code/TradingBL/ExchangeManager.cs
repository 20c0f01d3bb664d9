using System.Data;

namespace FT.TradingBL
{
    /// <summary>
    /// Scrip details from the trading server's databases.
    /// </summary>
    public class ExchangeManager
    {
        /// <summary>
        /// Details of the scrip of a segment by symbol (and series, expiry and strike when given): ten tables of
        /// one value each, series, expiry, strike, option type, symbol, token, decimal locator, lot, tick and
        /// special pre-open flag; the tables are empty when there is no such scrip.
        /// </summary>
        public static DataSet GetScripDetailsForLBS(string strConString, string strMarketSegmentID, string strSeries, string strSymbol,
            string strExpiry, string strStrike, string strCode)
        {
            DataSet dsResult = new DataSet();
            DataRow drScrip = OrderEntry.FindScrip(strConString, strMarketSegmentID, "", strSymbol, strSeries, strExpiry, strStrike, "");
            string[] strColumns = { "Series", "Expiry", "Strike", "OptionType", "Symbol", "Token", "DecLoc", "Lot", "Tick", "SPOS" };
            foreach (string strColumn in strColumns)
            {
                DataTable dtValue = dsResult.Tables.Add(strColumn);
                dtValue.Columns.Add(strColumn);
                if (drScrip != null)
                    dtValue.Rows.Add(strColumn == "Strike" ? OrderEntry.InRupees(drScrip["Strike"], System.Convert.ToDouble(drScrip["DecLoc"])) : drScrip[strColumn]);
            }
            return dsResult;
        }
    }
}
