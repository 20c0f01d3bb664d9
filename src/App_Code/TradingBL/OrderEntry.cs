/*
 * Implements symbol look up, order validation, order placement or change, and Margin Plus market
 * data over the DataSets that OMSStandIn keeps in memory. Requests arrive as pipe-separated
 * TAG=value strings that ParseOrderString turns into a dictionary; SubmitOrder runs ValidateOrder
 * first, then writes into the shared Orders table under a lock. FindScrip and InRupees also serve
 * ExchangeManager, and InRupees turns prices held in 1/decimal locator units into rupees. Results
 * are status|text strings, and failures are logged through ErrorLog and reported with the GM1
 * message instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Order entry business logic: symbol look up, order checks, placing and modifying orders and the
    /// market data of Margin Plus orders, against the trading server's databases.
    /// </summary>
    public class OrderEntry
    {
        /// <summary>
        /// Finds the scrip of the order's segment by symbol (and series, expiry, strike and option type when given).
        /// </summary>
        /// <returns>0|31=SYMBOL$32=SERIES$7=TOKEN$33=EXPIRY$34=STRIKE$35=OPTIONTYPE$47=LOT$48=TICK$399=DECLOC$462=SPOS or 1|message</returns>
        public string ProcessSymbolLookUpRequest(string strOrderString, User objUser)
        {
            try
            {
                // Reading a tag with the indexer throws KeyNotFoundException when the order string
                // lacks it, which the catch turns into GM1, so every tag read this way must be
                // present, even if empty.
                Dictionary<string, string> dOrder = ParseOrderString(strOrderString);
                if (dOrder["SYMBOL"] == "")
                    return "1|" + MsgManager.GetMsgCodeValue("OE1");

                // The segment ID comes from the exchange and instrument pair; empty series,
                // expiry, strike or option type act as wildcards in FindScrip.
                DataRow drScrip = FindScrip(objUser.UserInfo.OMConString, CommonMethods.GetMarketSegmentID(dOrder["EXCHANGE"], dOrder["INSTRUMENT"]),
                    dOrder["INSTRUMENT"], dOrder["SYMBOL"], dOrder["SERIES"], dOrder["EXPIRYDATE"], dOrder["STRIKEPRICE"], dOrder["OPTIONTYPE"]);
                if (drScrip == null)
                    return "1|" + MsgManager.GetMsgCodeValue("OE2");

                // Empty series and option type go out as XX and an empty expiry as 01Jan1980; the
                // strike goes out in table units, not rupees.
                return "0|31=" + drScrip["Symbol"] + "$32=" + NoneAs(drScrip["Series"], "XX") + "$7=" + drScrip["Token"] +
                    "$33=" + NoneAs(drScrip["Expiry"], "01Jan1980") + "$34=" + drScrip["Strike"] + "$35=" + NoneAs(drScrip["OptionType"], "XX") +
                    "$47=" + drScrip["Lot"] + "$48=" + drScrip["Tick"] + "$399=" + drScrip["DecLoc"] + "$462=" + drScrip["SPOS"];
            }
            catch (Exception ex)
            {
                // The exception is logged and the caller gets only the general GM1 message.
                ErrorLog.WriteLog("OrderEntry", "ProcessSymbolLookUpRequest", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                return "1|" + MsgManager.GetMsgCodeValue("GM1");
            }
        }

        /// <summary>
        /// Checks an order against the business rules.
        /// </summary>
        /// <returns>0| or 1|message|message...</returns>
        public string ValidateOrder(string strOrderString)
        {
            List<string> lstMessages = new List<string>();
            try
            {
                Dictionary<string, string> dOrder = ParseOrderString(strOrderString);
                // ToNumber falls back when a value is empty, unparsable or zero, so the later
                // division by the decimal locator and the modulo by lot and tick never use zero.
                double dblDecLoc = ToNumber(dOrder["DECIMALLOCATOR"], 100);
                // Example: a lot of 50 accepts a quantity of 150 (150 % 50 = 0), gives OE5
                // followed by 50 for 120, and 2.5 fails the whole number test with OE4.
                double dblLot = ToNumber(dOrder["MARKETLOT"], 1);
                double dblTick = ToNumber(dOrder["PRICETICK"], 1);
                double dblQty, dblPrice, dblTrigPrice, dblDiscQty;

                // Each check adds its message and carries on, so one reply lists every problem;
                // within a field the else-if chain reports only the first failing rule.
                if (dOrder["QUANTITY"] == "")
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE3"));
                else if (!TryNumber(dOrder["QUANTITY"], out dblQty) || dblQty <= 0 || dblQty != Math.Floor(dblQty))
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE4"));
                else if (dblQty % dblLot != 0)
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE5") + dOrder["MARKETLOT"]);

                // An empty or unparsable price gives OE6, while zero passes. With decimal locator
                // 100 and tick 5, 12.35 is 1235 units, a multiple of 5, while 12.33 is 1233 units
                // and gives OE8 followed by 0.05.
                if (!TryNumber(dOrder["PRICE"], out dblPrice))
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE6"));
                else if (dblPrice < 0)
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE7"));
                else if (!IsMultipleOfTick(dblPrice, dblDecLoc, dblTick))
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE8") + (dblTick / dblDecLoc).ToString(CultureInfo.InvariantCulture));

                // Only stop-loss orders need a trigger price, and it must be positive.
                if (dOrder["ORDERTYPE"] == "SL")
                {
                    // The product type is read through GetValue, so an order string without
                    // PRODUCTTYPE counts as not Margin Plus.
                    if (!TryNumber(dOrder["TRIGGERPRICE"], out dblTrigPrice) || dblTrigPrice <= 0)
                        lstMessages.Add(MsgManager.GetMsgCodeValue("OE9"));
                    else if (dblPrice > 0 && GetValue(dOrder, "PRODUCTTYPE") != FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT)
                    {
                        // With a nonzero price and a product other than MARGIN PLUS, a buy's
                        // trigger may not exceed its price and a sell's may not be below it; a buy
                        // at 100 with trigger 101 gives OE10.
                        if (dOrder["ORDERSIDE"] == "BUY" && dblTrigPrice > dblPrice)
                            lstMessages.Add(MsgManager.GetMsgCodeValue("OE10"));
                        else if (dOrder["ORDERSIDE"] == "SELL" && dblTrigPrice < dblPrice)
                            lstMessages.Add(MsgManager.GetMsgCodeValue("OE11"));
                    }
                }

                // The disclosed quantity is compared only when it and the quantity both parse, so
                // an empty one skips the check.
                if (TryNumber(dOrder["DISCLOSEDQTY"], out dblDiscQty) && TryNumber(dOrder["QUANTITY"], out dblQty) && dblDiscQty > dblQty)
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE12"));

                // A GTD order needs DAYS, whose content is not checked here.
                if (dOrder["VALIDITY"] == "GTD" && dOrder["DAYS"] == "")
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE13"));

                // Anything but the exact status Open rejects the order, and the message names the
                // exchange.
                if (dOrder["MARKETSTATUS"] != "Open")
                    lstMessages.Add(MsgManager.GetMsgCodeValue("OE14") + dOrder["EXCHANGE"]);
            }
            catch (Exception ex)
            {
                // GM1 is added after any messages already collected, so the reply can mix rule
                // messages with the general error.
                ErrorLog.WriteLog("OrderEntry", "ValidateOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                lstMessages.Add(MsgManager.GetMsgCodeValue("GM1"));
            }

            if (lstMessages.Count == 0)
                return "0|";
            // Example: two failures give 1|first|second.
            return "1|" + string.Join("|", lstMessages.ToArray());
        }

        /// <summary>
        /// Checks the order and places it with the trading server, or changes the order that GWORDERNO names.
        /// </summary>
        /// <returns>0|message with the gateway order number or 1|message...</returns>
        public string SubmitOrder(string strOrderString, User objUser)
        {
            try
            {
                // A failed validation reply is returned unchanged, so the caller sees the same
                // 1|message|... format.
                string strValidation = ValidateOrder(strOrderString);
                if (!strValidation.StartsWith("0|"))
                    return strValidation;

                // Parsed again because ValidateOrder keeps its dictionary to itself.
                Dictionary<string, string> dOrder = ParseOrderString(strOrderString);
                // OMSStandIn caches one DataSet per file, so every request with the same
                // connection string shares this table and therefore the lock below.
                DataTable dtOrders = OMSStandIn.GetDatabase(objUser.UserInfo.OMConString).Tables["Orders"];
                // Keeps the search for the highest number and the insertion of the row together,
                // so two new orders cannot get the same number, and keeps writes to the DataTable
                // from running at once.
                lock (dtOrders)
                {
                    DataRow drOrder;
                    string strMsgCode;
                    // A nonempty GWORDERNO means a change to an existing order rather than a new
                    // one.
                    if (dOrder["GWORDERNO"] != "")
                    {
                        // Single quotes in the number are doubled for the filter expression, and
                        // the user's ID is part of the match, so only the user's own orders are
                        // found; the first match is taken.
                        DataRow[] drFound = dtOrders.Select("GWOrderNo = '" + dOrder["GWORDERNO"].Replace("'", "''") + "' AND UserId = '" + objUser.UserId + "'");
                        if (drFound.Length == 0)
                            return "1|" + MsgManager.GetMsgCodeValue("OE15") + dOrder["GWORDERNO"];
                        drOrder = drFound[0];
                        strMsgCode = "OE17";
                    }
                    else
                    {
                        drOrder = dtOrders.NewRow();
                        // New numbers follow the highest in the table, with 1000 as the floor: an
                        // empty table gives 1001, and rows 1001 and 1005 give 1006. A non-numeric
                        // stored number throws and ends in GM1.
                        long lngLastOrderNo = 1000;
                        foreach (DataRow drRow in dtOrders.Rows)
                            lngLastOrderNo = Math.Max(lngLastOrderNo, Convert.ToInt64(drRow["GWOrderNo"]));
                        drOrder["GWOrderNo"] = (lngLastOrderNo + 1).ToString();
                        // The invariant culture keeps the month name in English whatever the
                        // server culture.
                        drOrder["OrderTime"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        drOrder["UserId"] = objUser.UserId;
                        drOrder["Status"] = "Open";
                        dtOrders.Rows.Add(drOrder);
                        strMsgCode = "OE16";
                    }

                    // A change overwrites all these fields, side and exchange included, while
                    // number, time, user and status keep their values.
                    drOrder["Side"] = dOrder["ORDERSIDE"];
                    drOrder["Exchange"] = dOrder["EXCHANGE"];
                    drOrder["Instrument"] = dOrder["INSTRUMENT"];
                    drOrder["Symbol"] = dOrder["SYMBOL"];
                    drOrder["Series"] = dOrder["SERIES"];
                    drOrder["Token"] = dOrder["TOKEN"];
                    drOrder["Quantity"] = dOrder["QUANTITY"];
                    drOrder["Price"] = dOrder["PRICE"];
                    drOrder["TriggerPrice"] = dOrder["TRIGGERPRICE"];
                    drOrder["DisclosedQty"] = dOrder["DISCLOSEDQTY"];
                    drOrder["OrderType"] = dOrder["ORDERTYPE"];
                    drOrder["ProductType"] = dOrder["PRODUCTTYPE"];
                    drOrder["Validity"] = dOrder["VALIDITY"];

                    // The message text takes placeholders 0 to 6: order number, side, quantity,
                    // exchange, instrument, symbol and price.
                    return "0|" + string.Format(MsgManager.GetMsgCodeValue(strMsgCode), drOrder["GWOrderNo"], dOrder["ORDERSIDE"], dOrder["QUANTITY"],
                        dOrder["EXCHANGE"], dOrder["INSTRUMENT"], dOrder["SYMBOL"], dOrder["PRICE"]);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("OrderEntry", "SubmitOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                return "1|" + MsgManager.GetMsgCodeValue("GM1");
            }
        }

        /// <summary>
        /// Market data of a scrip for a Margin Plus order, in rupees and fractions.
        /// </summary>
        /// <returns>1|HighPr|LowPr|DecLoc|MPLimitTrigPerc|MPTrigLimitPerc|DPRFlag|DPRRange|LTP|ClosePrice|PriceTick|BasePrice|ExpiryValue|StrikeValue or 0|message</returns>
        public string FetchMarginPlusParams(string strToken, string strMarketSegmentID, string strInstrument, string strSymbol, string strSeries,
            string strExpiry, string strStrike, string strOptionType, string strOMConString, string strOFConString, string strDecLoc,
            string strProductType, bool bIsMobile, string strReserved, bool bIsModify)
        {
            // Status codes are reversed here: 1 for success and 0 for failure, the opposite of the
            // other methods.
            try
            {
                // The scrip is found by token and segment only, with quotes in the token doubled;
                // the first match is used.
                DataRow[] drScrips = OMSStandIn.GetDatabase(strOMConString).Tables["Scrip"].Select("Token = '" + strToken.Replace("'", "''") + "' AND Segment = '" + strMarketSegmentID + "'");
                if (drScrips.Length == 0)
                    return "0|" + MsgManager.GetMsgCodeValue("OE2");
                DataRow drScrip = drScrips[0];
                // A nonempty MPMessage on the scrip is returned as the failure text instead of any
                // prices.
                if (drScrip["MPMessage"].ToString() != "")
                    return "0|" + drScrip["MPMessage"];

                double dblDecLoc = Convert.ToDouble(drScrip["DecLoc"]);
                // Prices and the tick are converted to rupees, for example HighPrice 12345 with
                // decimal locator 100 gives 123.45; the decimal locator, percentages, DPR values
                // and expiry go out as stored.
                return "1|" + InRupees(drScrip["HighPrice"], dblDecLoc) + "|" + InRupees(drScrip["LowPrice"], dblDecLoc) + "|" + drScrip["DecLoc"] +
                    "|" + drScrip["MPLimitTrigPerc"] + "|" + drScrip["MPTrigLimitPerc"] + "|" + drScrip["DPRFlag"] + "|" + drScrip["DPRRange"] +
                    "|" + InRupees(drScrip["LTP"], dblDecLoc) + "|" + InRupees(drScrip["ClosePrice"], dblDecLoc) + "|" + InRupees(drScrip["Tick"], dblDecLoc) +
                    "|" + InRupees(drScrip["BasePrice"], dblDecLoc) + "|" + drScrip["Expiry"] + "|" + InRupees(drScrip["Strike"], dblDecLoc);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("OrderEntry", "FetchMarginPlusParams", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                return "0|" + MsgManager.GetMsgCodeValue("GM1");
            }
        }

        /// <summary>
        /// The scrip of a segment by symbol, and by series, expiry, strike (in rupees) and option type when given; null when none.
        /// </summary>
        internal static DataRow FindScrip(string strConString, string strMarketSegmentID, string strInstrument, string strSymbol,
            string strSeries, string strExpiry, string strStrike, string strOptionType)
        {
            // A linear scan returns the first row, in table order, that passes every filter.
            // Strikes are compared as invariant strings in rupees: a stored 1050000 with decimal
            // locator 100 becomes 10500, and an input of 10500.00 parses to 10500, so they match;
            // an unparsable input strike becomes 0.
            foreach (DataRow drRow in OMSStandIn.GetDatabase(strConString).Tables["Scrip"].Rows)
            {
                // Segment and instrument must match exactly, symbol, series, expiry and option
                // type ignore case, and an empty filter value matches any row.
                if (drRow["Segment"].ToString() == strMarketSegmentID
                    && (strInstrument == "" || drRow["Instrument"].ToString() == strInstrument)
                    && string.Equals(drRow["Symbol"].ToString(), strSymbol, StringComparison.OrdinalIgnoreCase)
                    && (strSeries == "" || string.Equals(drRow["Series"].ToString(), strSeries, StringComparison.OrdinalIgnoreCase))
                    && (strExpiry == "" || string.Equals(drRow["Expiry"].ToString(), strExpiry, StringComparison.OrdinalIgnoreCase))
                    && (strStrike == "" || InRupees(drRow["Strike"], Convert.ToDouble(drRow["DecLoc"])) == ToNumber(strStrike, 0).ToString(CultureInfo.InvariantCulture))
                    && (strOptionType == "" || string.Equals(drRow["OptionType"].ToString(), strOptionType, StringComparison.OrdinalIgnoreCase)))
                    return drRow;
            }
            // Null tells callers that no scrip matched.
            return null;
        }

        /// <summary>
        /// A price in 1/decimal locator units in rupees; "" stays "".
        /// </summary>
        internal static string InRupees(object objValue, double dblDecLoc)
        {
            // An empty value, such as a blank price column, stays empty instead of failing to
            // parse.
            if (objValue.ToString() == "")
                return "";
            // Example: 1235 with decimal locator 100 gives 12.35; the invariant culture keeps the
            // point as the decimal separator both ways.
            return (Convert.ToDouble(objValue, CultureInfo.InvariantCulture) / dblDecLoc).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits TAG=value|TAG=value pairs at the first equals sign, so values may contain one;
        /// parts without a tag or an equals sign are skipped, values are trimmed but tags are not,
        /// and a repeated tag keeps its last value.
        /// </summary>
        private static Dictionary<string, string> ParseOrderString(string strOrderString)
        {
            Dictionary<string, string> dOrder = new Dictionary<string, string>();
            foreach (string strPart in strOrderString.Split('|'))
            {
                int intPos = strPart.IndexOf('=');
                if (intPos > 0)
                    dOrder[strPart.Substring(0, intPos)] = strPart.Substring(intPos + 1).Trim();
            }
            return dOrder;
        }

        /// <summary>
        /// Gives an empty string for an absent tag, where the dictionary indexer would throw.
        /// </summary>
        private static string GetValue(Dictionary<string, string> dOrder, string strTag)
        {
            string strValue;
            return dOrder.TryGetValue(strTag, out strValue) ? strValue : "";
        }

        /// <summary>
        /// Substitutes a placeholder for an empty value, so these fixed-format reply fields are not
        /// left blank.
        /// </summary>
        private static string NoneAs(object objValue, string strNone)
        {
            return objValue.ToString() == "" ? strNone : objValue.ToString();
        }

        /// <summary>
        /// Parses with the invariant culture, so the point is the decimal separator;
        /// NumberStyles.Float allows a sign, surrounding spaces and an exponent but not thousands
        /// separators, and an empty string fails.
        /// </summary>
        private static bool TryNumber(string strValue, out double dblValue)
        {
            return double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblValue);
        }

        /// <summary>
        /// The default replaces zero as well as unparsable input.
        /// </summary>
        private static double ToNumber(string strValue, double dblDefault)
        {
            double dblValue;
            return TryNumber(strValue, out dblValue) && dblValue != 0 ? dblValue : dblDefault;
        }

        /// <summary>
        /// True when a price in rupees is a whole number of ticks (the tick in 1/decimal locator units).
        /// </summary>
        private static bool IsMultipleOfTick(double dblPrice, double dblDecLoc, double dblTick)
        {
            // Rounding to six places absorbs binary error: 1.15 * 100 evaluates to
            // 114.99999999999999, which would otherwise fail the whole-number test.
            double dblUnits = Math.Round(dblPrice * dblDecLoc, 6);
            // The price must be a whole number of units, and those units a multiple of the tick.
            return dblUnits == Math.Floor(dblUnits) && dblUnits % dblTick == 0;
        }
    }
}
