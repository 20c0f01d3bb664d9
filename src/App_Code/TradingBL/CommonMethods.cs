using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace FT.TradingBL
{
    /// <summary>
    /// Methods common to the trading pages: segments, the lists the user may choose from, market status and prices.
    /// </summary>
    public class CommonMethods
    {
        /// <summary>
        /// Exchange, instruments, market segment id and LoginAllowed bit of each segment.
        /// MSE-FIM's instruments are the user's own.
        /// </summary>
        private static readonly string[,] strSegments =
        {
            { "NSE", "EQUITIES", "1", "1" },
            { "NSE", "FUTIDX,FUTSTK,OPTIDX,OPTSTK", "2", "2" },
            { "BSE", "EQUITIES", "3", "4" },
            { "MCX", "FUTCOM", "5", "16" },
            { "NCDEX", "FUTCOM,COMDTY", "7", "32" },
            { "MSE CASH", "EQUITIES", "51", "512" },
            { "MSE-FIM", "", "53", "1024" },
            { "NSECDS", "FUTCUR,OPTCUR", "13", "2048" },
            { "MSE DERIVATIVES", "FUTIDX,FUTSTK,OPTIDX,OPTSTK", "52", "4096" },
            { "BSECDS", "FUTCUR,OPTCUR", "38", "8192" }
        };

        /// <summary>
        /// Every exchange is offered these in this order, both in the Validity table of the order
        /// entry DataSet and in the strings of AllowedValidity; DAY comes first, so a list filled
        /// from it shows DAY first.
        /// </summary>
        private static readonly string[] strValidities = { "DAY", "IOC", "GTD" };

        /// <summary>
        /// The exchanges the user may trade on, each with its instruments, in the order of the segment table.
        /// </summary>
        private static List<KeyValuePair<string, List<string>>> AllowedExchInst(long lngLoginAllowed, List<string> lstMCXSXFIMInstruments, bool bIsMSXFIM)
        {
            // Each entry is one exchange, and consecutive rows of the same exchange merge into it,
            // so the order of rows in the segment table is the order the user sees.
            List<KeyValuePair<string, List<string>>> lstResult = new List<KeyValuePair<string, List<string>>>();
            for (int intRow = 0; intRow < strSegments.GetLength(0); intRow++)
            {
                string strExchange = strSegments[intRow, 0];
                // A row is kept only when its bit is set in the mask and, for MSE-FIM, only when
                // the caller asks for it; e.g. a mask of 5 (1|4) keeps NSE cash and BSE but drops
                // NSE derivatives, whose bit is 2.
                if ((lngLoginAllowed & Convert.ToInt64(strSegments[intRow, 3])) == 0 || (strExchange == "MSE-FIM" && !bIsMSXFIM))
                    continue;

                // Only the last entry is compared, so the two NSE rows merge because they are
                // adjacent: a mask of 3 gives one NSE entry with EQUITIES, FUTIDX, FUTSTK, OPTIDX,
                // OPTSTK.
                if (lstResult.Count == 0 || lstResult[lstResult.Count - 1].Key != strExchange)
                    lstResult.Add(new KeyValuePair<string, List<string>>(strExchange, new List<string>()));

                // The MSE-FIM cell is empty, so its instruments come from the caller's list; an
                // empty list still leaves an MSE-FIM entry, just with no instruments.
                if (strExchange == "MSE-FIM")
                    lstResult[lstResult.Count - 1].Value.AddRange(lstMCXSXFIMInstruments);
                else
                    lstResult[lstResult.Count - 1].Value.AddRange(strSegments[intRow, 1].Split(','));
            }
            // Empty when no bit of the mask matches any row.
            return lstResult;
        }

        /// <summary>
        /// Text and value of the product types of an instrument.
        /// </summary>
        private static List<string[]> ProductTypes(string strInstrument, string strProductAllowedForUser, bool bMarginPlusAllowed)
        {
            // The order is fixed: D, then M, then MP. Each letter is found with Contains, so "DM"
            // yields both, and a string with neither yields only Margin Plus, or nothing when that
            // is not allowed.
            List<string[]> lstResult = new List<string[]>();
            // Only EQUITIES gets the delivery and margin texts; every other instrument, an empty
            // one included, gets carry forward and intraday.
            if (strProductAllowedForUser.Contains("D"))
                lstResult.Add(new string[] { strInstrument == "EQUITIES" ? FT.Constant.Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT : FT.Constant.Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT, "D" });
            if (strProductAllowedForUser.Contains("M"))
                lstResult.Add(new string[] { strInstrument == "EQUITIES" ? FT.Constant.Constants.C_S_PRODUCTTYPE_MARGIN_TEXT : FT.Constant.Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT, "M" });
            if (bMarginPlusAllowed)
                lstResult.Add(new string[] { FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT, "MP" });
            return lstResult;
        }

        /// <summary>
        /// Adds a table named strName with string columns Text and Value to the DataSet and returns
        /// it; adding a second table with the same name to one DataSet throws.
        /// </summary>
        private static DataTable TextValueTable(DataSet dsResult, string strName)
        {
            DataTable dtTable = dsResult.Tables.Add(strName);
            dtTable.Columns.Add("Text");
            dtTable.Columns.Add("Value");
            return dtTable;
        }

        /// <summary>
        /// Exchanges, instruments, product types and validities for the order entry lists, the requested
        /// exchange and instrument first.
        /// </summary>
        public static DataSet GetExInstProdTypeValdforMobile(bool bIsBSE, bool bIsBonds, bool bIsBSECurr, bool bIsMT, long lngLoginAllowed,
            string strSelExchange, string strSelInstrument, string strBuySell, string strManagerVersion, string strProductAllowedForUser,
            string strCRPProductTypesAllowed, bool bMarginPlusAllowed, string strWEBADMINConString, List<string> lstMCXSXFIMInstruments, bool bIsMSXFIM)
        {
            // The four tables are added in this order, so callers can read them by name or by
            // index 0 to 3.
            DataSet dsResult = new DataSet();
            DataTable dtExchanges = TextValueTable(dsResult, "Exchange");
            DataTable dtInstruments = TextValueTable(dsResult, "Instrument");
            DataTable dtProductTypes = TextValueTable(dsResult, "ProductType");
            DataTable dtValidities = TextValueTable(dsResult, "Validity");

            List<KeyValuePair<string, List<string>>> lstExchInst = AllowedExchInst(lngLoginAllowed, lstMCXSXFIMInstruments, bIsMSXFIM);
            // The requested exchange moves to the front because the form shows the first row as
            // chosen; -1 (not allowed or not given) and 0 (already first) leave the order as it
            // is.
            int intChosen = lstExchInst.FindIndex(delegate(KeyValuePair<string, List<string>> kvExch) { return kvExch.Key == strSelExchange; });
            if (intChosen > 0)
            {
                // The insert shifts the original entry up by one, hence RemoveAt(intChosen + 1):
                // with [NSE, BSE, MCX] and MCX at 2, the list becomes [MCX, NSE, BSE, MCX] and
                // then [MCX, NSE, BSE].
                lstExchInst.Insert(0, lstExchInst[intChosen]);
                lstExchInst.RemoveAt(intChosen + 1);
            }
            foreach (KeyValuePair<string, List<string>> kvExch in lstExchInst)
                dtExchanges.Rows.Add(kvExch.Key, kvExch.Key);

            // Instruments and product types are filled for the first exchange only, which is now
            // the requested one; with no allowed exchange these tables stay empty, while Validity
            // is still filled.
            if (lstExchInst.Count > 0)
            {
                // A copy, so the reordering below leaves the list inside lstExchInst unchanged.
                List<string> lstInstruments = new List<string>(lstExchInst[0].Value);
                // Remove returns false when the requested instrument is not among the exchange's,
                // and then the table order stays; NSE with FUTSTK gives FUTSTK, EQUITIES, FUTIDX,
                // OPTIDX, OPTSTK.
                if (lstInstruments.Remove(strSelInstrument))
                    lstInstruments.Insert(0, strSelInstrument);
                foreach (string strInstrument in lstInstruments)
                    dtInstruments.Rows.Add(strInstrument, strInstrument);

                // Product types follow the first instrument; an exchange with no instruments
                // passes "", which gets the non-equity texts.
                foreach (string[] strProductType in ProductTypes(lstInstruments.Count > 0 ? lstInstruments[0] : "", strProductAllowedForUser, bMarginPlusAllowed))
                    dtProductTypes.Rows.Add(strProductType[0], strProductType[1]);
            }

            foreach (string strValidity in strValidities)
                dtValidities.Rows.Add(strValidity, strValidity);

            return dsResult;
        }

        /// <summary>
        /// Exchanges and instruments the user may trade, for the page's scripts: EXCHANGE:INST,INST|...
        /// </summary>
        public static string AllowedExchInstForOE(bool bIsBSE, bool bIsBonds, bool bIsBSECurr, bool bIsMT, long lngLoginAllowed,
            List<string> lstMCXSXFIMInstruments, bool bIsMSXFIM)
        {
            // Every exchange, the last included, ends with "|": a mask of 5 gives
            // "NSE:EQUITIES|BSE:EQUITIES|", and MSE-FIM with no instruments gives "MSE-FIM:|".
            StringBuilder sbResult = new StringBuilder();
            foreach (KeyValuePair<string, List<string>> kvExch in AllowedExchInst(lngLoginAllowed, lstMCXSXFIMInstruments, bIsMSXFIM))
                sbResult.Append(kvExch.Key).Append(":").Append(string.Join(",", kvExch.Value.ToArray())).Append("|");
            return sbResult.ToString();
        }

        /// <summary>
        /// Product types of each exchange and instrument, for the page's scripts: EXCHANGE-INST:TEXT=VALUE,...|...
        /// </summary>
        public static string AllowedProductTypes(bool bIsBSE, bool bIsBonds, bool bIsBSECurr, bool bIsMT, long lngLoginAllowed,
            string strManagerVersion, string strProductAllowedForUser, string strCRPProductTypesAllowed, bool bMarginPlusAllowed,
            string strWEBADMINConString, bool bIsMSXFIM, long lngReserved, int intReserved)
        {
            StringBuilder sbResult = new StringBuilder();
            // An empty instrument list is passed here, so an allowed MSE-FIM adds an exchange
            // without instruments and writes nothing into this string.
            foreach (KeyValuePair<string, List<string>> kvExch in AllowedExchInst(lngLoginAllowed, new List<string>(), bIsMSXFIM))
            {
                foreach (string strInstrument in kvExch.Value)
                {
                    // Each pair ends with a comma, so a user with "D" only and no Margin Plus gets
                    // "NSE-EQUITIES:<delivery text>=D,|", and with no product type at all the
                    // entry is just "NSE-EQUITIES:|".
                    sbResult.Append(kvExch.Key).Append("-").Append(strInstrument).Append(":");
                    foreach (string[] strProductType in ProductTypes(strInstrument, strProductAllowedForUser, bMarginPlusAllowed))
                        sbResult.Append(strProductType[0]).Append("=").Append(strProductType[1]).Append(",");
                    sbResult.Append("|");
                }
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// Order types the user may place: RL,SL.
        /// </summary>
        public static string ReturnOrderTypes(long lngLoginAllowed)
        {
            // The same string whatever the mask holds.
            return "RL,SL";
        }

        /// <summary>
        /// Validities of each exchange, for the page's scripts: EXCHANGE:DAY,IOC,GTD|...
        /// </summary>
        public static string AllowedValidity(bool bIsBSE, bool bIsBonds, bool bIsBSECurr, bool bIsMT, long lngLoginAllowed, bool bIsMSXFIM)
        {
            StringBuilder sbResult = new StringBuilder();
            // An allowed MSE-FIM still gets an entry here, because AllowedExchInst adds the
            // exchange before its instruments.
            foreach (KeyValuePair<string, List<string>> kvExch in AllowedExchInst(lngLoginAllowed, new List<string>(), bIsMSXFIM))
                sbResult.Append(kvExch.Key).Append(":").Append(string.Join(",", strValidities)).Append("|");
            return sbResult.ToString();
        }

        /// <summary>
        /// Status of each market segment id, from the trading server's market status table.
        /// </summary>
        public static Hashtable GetMarketStatus(string strConString, DataSet dsMarketStatus)
        {
            // Keys are boxed ints, so a lookup must pass an int; the string "1" finds nothing. A
            // SegmentId listed twice keeps the status of its last row.
            Hashtable htStatus = new Hashtable();
            foreach (DataRow drStatus in OMSStandIn.GetDatabase(strConString).Tables["MarketStatus"].Rows)
                htStatus[Convert.ToInt32(drStatus["SegmentId"])] = drStatus["Status"].ToString();
            return htStatus;
        }

        /// <summary>
        /// Market segment id of an exchange and instrument, "0" when none.
        /// </summary>
        public static string GetMarketSegmentID(string strExchange, string strInstrument)
        {
            // The first matching row wins. MSE-FIM matches any instrument because its instruments
            // come from the user; e.g. ("NSE", "FUTSTK") gives "2" and ("BSE", "FUTIDX") gives
            // "0". Names compare exactly, case included.
            for (int intRow = 0; intRow < strSegments.GetLength(0); intRow++)
            {
                if (strSegments[intRow, 0] == strExchange && (strExchange == "MSE-FIM" || Array.IndexOf(strSegments[intRow, 1].Split(','), strInstrument) >= 0))
                    return strSegments[intRow, 2];
            }
            return "0";
        }

        /// <summary>
        /// Exchange name of a market segment id.
        /// </summary>
        public static string ConvertToMappedSegmentTablet(string strMarketSegmentID, string strInstrument)
        {
            // Reverse lookup on the third column: "38" gives "BSECDS", the instrument plays no
            // part, and an unknown id gives "".
            for (int intRow = 0; intRow < strSegments.GetLength(0); intRow++)
            {
                if (strSegments[intRow, 2] == strMarketSegmentID)
                    return strSegments[intRow, 0];
            }
            return "";
        }

        /// <summary>
        /// Converts paise to rupees.
        /// </summary>
        public static string ConvertToRe(string strValue)
        {
            // Parsed and written with the invariant culture, so "." is the decimal point whatever
            // the server culture; "12345" gives "123.45".
            return (Convert.ToDouble(strValue, CultureInfo.InvariantCulture) / 100).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a price in 1/decimal locator units to rupees: four decimals when the locator is 10000, else two.
        /// </summary>
        public static string ConvertToRe(string strValue, int intMarketSegmentId, string strDecLoc)
        {
            // "250000" with a locator of "10000" gives "25.0000", and with "100" gives "2500.00";
            // only a locator of exactly 10000 gets four places.
            double dblDecLoc = Convert.ToDouble(strDecLoc, CultureInfo.InvariantCulture);
            return (Convert.ToDouble(strValue, CultureInfo.InvariantCulture) / dblDecLoc).ToString(dblDecLoc == 10000 ? "0.0000" : "0.00", CultureInfo.InvariantCulture);
        }
    }
}
