/*
 * Drives the Margin Plus product on the order form and checks three things: the range text printed
 * beside the price and trigger boxes, the Margin Plus error label, and the confirmed order
 * message. Ranges and Error only scrape the last response. MarginPlus opens a fresh phone session
 * with the product already chosen, and each test then posts side, symbol, price or submit changes
 * on top of it. Tablet sessions are built by hand because the tablet form takes the side from a
 * checkbox and the order type from a select.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace OrderEntryTests
{
    /// <summary>
    /// Margin Plus ranges on a phone, for RELIANCE of stubs/OMS.xml: LTP 2500, close 2480, high 2728, low 2232,
    /// DPR 10% of the close (2232-2728), limit-trigger 2%, trigger-limit 0.5%, tick 0.05.
    /// BUY: trigger 2500*0.98=2450 up to the LTP, limit from the low up to 2450; SELL: trigger from the LTP up to
    /// 2500*1.02=2550, limit from 2550 up to the high. A bound that is already a whole number of ticks stays.
    /// </summary>
    [Collection("Site")]
    public class MarginPlusTests
    {
        /// <summary>
        /// Takes the text that follows each of the two price inputs up to its cell's end and joins
        /// the two runs with one space. Whitespace is collapsed, so line breaks in the markup do
        /// not change the compared string.
        /// </summary>
        private static string Ranges(SiteClient objClient)
        {
            string strLiterals = Regex.Match(objClient.Html, "id=\"OE_txtPrice\"[^>]*/>(.*?)</td>.*id=\"OE_txtTrigPrice\"[^>]*/>(.*?)</td>", RegexOptions.Singleline).Result("$1 $2");
            return Regex.Replace(strLiterals, "\\s+", " ").Trim();
        }

        private static string Error(SiteClient objClient)
        {
            // Returns the label's inner text, or an empty string when the span is absent, since a
            // failed match's group value is empty.
            return Regex.Match(objClient.Html, "<span id=\"OE_lblErrMsgMP\"[^>]*>(.*?)</span>").Groups[1].Value;
        }

        private static SiteClient MarginPlus(string strSymbol, string strSeries = "")
        {
            SiteClient objClient = new SiteClient(SiteClient.Phone);
            objClient.Get("");
            // Names OE$selProdType as the event target, as the dropdown's own postback would. The
            // series is sent even when empty, so a blank series is looked up as blank.
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", strSymbol }, { "OE$txtSeries", strSeries }, { "OE$selProdType", "MP" } }, null, "OE$selProdType");
            return objClient;
        }

        [Fact]
        public void MarginPlusLocksStopLossAndShowsEachSidesRanges()
        {
            SiteClient objClient = MarginPlus("RELIANCE");
            // With Margin Plus chosen, the second order type radio is checked and the first is
            // disabled, while the trigger box stays editable.
            Assert.Contains("checked", objClient.Tag("OE_rblOrdType_1"));
            Assert.True(objClient.IsDisabled("OE_rblOrdType_0"));
            Assert.False(objClient.IsDisabled("OE_txtTrigPrice"));
            Assert.Equal("(LTP:2500) LPR:2232.00-2450.00 TPR:2450.00-2500.00", Ranges(objClient));

            // Side 2 (sell) moves both ranges above the LTP: trigger 2500 to 2550 and limit 2550
            // to the high 2728.
            objClient.Post(new Dictionary<string, string> { { "OE$rblBS", "2" } }, null, "OE$rblBS");
            Assert.Equal("(LTP:2500) LPR:2550.00-2728.00 TPR:2500.00-2550.00", Ranges(objClient));

            // GOLD ticks in whole rupees: LTP 75000, DPR 6% of 74800 (70312-79288)
            objClient = new SiteClient(SiteClient.Phone);
            // The query string sets the exchange and instrument before the symbol is posted.
            objClient.Get("?Exch=MCX&Inst=FUTCOM");
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", "GOLD" }, { "OE$selProdType", "MP" } }, null, "OE$selProdType");
            // Trace: the DPR low is 74800*0.94=70312 and the trigger floor is 75000*0.98=73500. So
            // the limit runs 70312-73500 and the trigger 73500-75000, and whole-rupee bounds stay
            // as they are.
            Assert.Equal("(LTP:75000) LPR:70312.00-73500.00 TPR:73500.00-75000.00", Ranges(objClient));
        }

        [Fact]
        public void TypedSymbolIsLookedUpAndTheRangesFollowItsSideAndPrice()
        {
            SiteClient objClient = MarginPlus("");
            Assert.Equal("Symbol not found.", Error(objClient));
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", "RELIANCE" } }, null, "OE$txtSymbol");
            // The symbol box's own postback fills the hidden token.
            Assert.Equal("2885", objClient.Value("OE_hidToken"));
            objClient.Post(new Dictionary<string, string> { { "OE$rblBS", "2" } }, null, "OE$rblBS");
            Assert.Equal("(LTP:2500) LPR:2550.00-2728.00 TPR:2500.00-2550.00", Ranges(objClient));

            // A wrong series fails the symbol look up; the price change finds the scrip without it
            objClient = MarginPlus("RELIANCE", "BE");
            Assert.Equal("", objClient.Value("OE_hidToken"));
            // The price box's postback retries the look up and writes the found series back. The
            // side is still buy, so the buy ranges show.
            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "2400" } }, null, "OE$txtPrice");
            Assert.Equal("2885", objClient.Value("OE_hidToken"));
            Assert.Equal("EQ", objClient.Value("OE_txtSeries"));
            Assert.Equal("(LTP:2500) LPR:2232.00-2450.00 TPR:2450.00-2500.00", Ranges(objClient));
        }

        [Fact]
        public void SubmitChecksThePricesAgainstTheRanges()
        {
            SiteClient objClient = MarginPlus("RELIANCE");
            // The buy ranges are limit 2232-2450 and trigger 2450-2500. A limit of 2400 is valid
            // but a trigger of 2600 lies above its range, so the trigger error is the one shown.
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "2400" }, { "OE$txtTrigPrice", "2600" } }, "btnSubmit");
            Assert.Equal("Trigger Price out of range", Error(objClient));
            // With no trigger, the limit 2600 (above 2450) is reported, and the next post shows
            // the same error once a valid trigger of 2480 is added.
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "2600" }, { "OE$txtTrigPrice", "" } }, "btnSubmit");
            Assert.Equal("Limit Price out of range", Error(objClient));
            // A range error leaves no confirm button, so the order cannot reach confirmation.
            Assert.Null(objClient.Tag("btnConfirm"));
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "2600" }, { "OE$txtTrigPrice", "2480" } }, "btnSubmit");
            Assert.Equal("Limit Price out of range", Error(objClient));
            Assert.Null(objClient.Tag("btnConfirm"));

            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "2400" }, { "OE$txtTrigPrice", "2480" } }, "btnSubmit");
            // An empty message means Submit passed and the confirm step is pending.
            Assert.Equal("", OrderTests.Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 1 NSE EQUITIES RELIANCE at 2400", OrderTests.Message(objClient));

            // A market buy goes at the low end while another user clears his form
            objClient = MarginPlus("RELIANCE");
            SiteClient objOtherUser = new SiteClient(SiteClient.Phone);
            objOtherUser.Get("");
            objOtherUser.Post(null, "btnClear");
            // The empty price makes this the market buy. It must still fill at 2232, the bottom of
            // this session's buy limit range, after the other session's Clear, so one session's
            // Clear must leave another session's ranges alone.
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "" }, { "OE$txtTrigPrice", "2480" } }, "btnSubmit");
            Assert.Equal("", OrderTests.Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 1 NSE EQUITIES RELIANCE at 2232", OrderTests.Message(objClient));
        }

        [Fact]
        public void TabletTakesTheOrderTypeFromItsSelectForTheRangesAndSubmit()
        {
            SiteClient objClient = new SiteClient(SiteClient.Tablet);
            objClient.Get("");
            Dictionary<string, string> dMarginPlus = new Dictionary<string, string> { { "OE$txtSymbol", "RELIANCE" }, { "OE$selOrdType", "3" }, { "OE$chkBS", "on" }, { "OE$selProdType", "MP" } };
            // Posting chkBS as on marks a sell, so the sell ranges show, and selOrdType supplies
            // the order type that the phone takes from radios.
            objClient.Post(dMarginPlus, null, "OE$selProdType");
            Assert.Equal("(LTP:2500) LPR:2550.00-2728.00 TPR:2500.00-2550.00", Ranges(objClient));

            // A fresh GET in the same session rebuilds the page. With chkBS dropped from the
            // changes, and an unchecked box not posted at all, the side falls back to buy.
            objClient.Get("");
            dMarginPlus.Remove("OE$chkBS");
            objClient.Post(dMarginPlus, null, "OE$selProdType");
            Assert.Equal("(LTP:2500) LPR:2232.00-2450.00 TPR:2450.00-2500.00", Ranges(objClient));
            // No trigger is sent, and the limit 2600 lies above the buy limit range's top of 2450.
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "2600" } }, "btnSubmit");
            Assert.Equal("Limit Price out of range", Error(objClient));
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "1" }, { "OE$txtPrice", "2400" }, { "OE$txtTrigPrice", "2480" } }, "btnSubmit");
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 1 NSE EQUITIES RELIANCE at 2400", OrderTests.Message(objClient));
        }

        [Fact]
        public void ScripWithoutLtpOrRefusedByTheServerShowsWhy()
        {
            // Each call opens its own fresh session: one scrip has no LTP, one is refused by the
            // server, and one prints its ranges as NA.
            Assert.Equal("LTP Not Set", Error(MarginPlus("INFY")));
            Assert.Equal("Margin Plus is not allowed for SBIN today", Error(MarginPlus("SBIN")));
            Assert.Equal("(LTP:NA) LPR:NA - NA TPR:NA-NA", Ranges(MarginPlus("WIPRO")));

            // TATASTEEL trades at its high: a buy has ranges, a sell that the tablet turns to at Submit is refused
            SiteClient objClient = new SiteClient(SiteClient.Tablet);
            objClient.Get("");
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", "TATASTEEL" }, { "OE$selOrdType", "3" }, { "OE$txtQty", "1" }, { "OE$txtPrice", "140" }, { "OE$selProdType", "MP" } }, null, "OE$selProdType");
            // The buy trigger floor is 150*0.98=147, and the limit runs from the low of 112 up to
            // it.
            Assert.Equal("(LTP:150) LPR:112.00-147.00 TPR:147.00-150.00", Ranges(objClient));
            // Checking chkBS at Submit turns the order into a sell. With the LTP at the high, the
            // summary's rules give a sell limit range from 150*1.02=153 up to 150, which is empty.
            objClient.Post(new Dictionary<string, string> { { "OE$chkBS", "on" } }, "btnSubmit");
            Assert.Equal("MarginPlus order not allowed for this scrip", Error(objClient));
        }

        [Fact]
        public void OtherProductTypeClearsTheRangesAndUnlocksTheOrderType()
        {
            SiteClient objClient = MarginPlus("RELIANCE");
            // Switching to product M clears both range texts, re-enables the first order type
            // radio and checks it again.
            objClient.Post(new Dictionary<string, string> { { "OE$selProdType", "M" } }, null, "OE$selProdType");
            Assert.Equal("", Ranges(objClient));
            Assert.False(objClient.IsDisabled("OE_rblOrdType_0"));
            Assert.Contains("checked", objClient.Tag("OE_rblOrdType_0"));
        }
    }
}
