/*
 * Drives the site's start page through SiteClient as a desktop, phone or tablet browser and checks
 * the lists, field states and layout rendered after a GET or a post back. The Site collection
 * attribute groups these tests with the other site tests, which xUnit runs one after another
 * rather than in parallel. The expected values follow the segment table and product rules of
 * CommonMethods, applied to the user that LOGIN_USERID names.
 */
using System.Collections.Generic;
using Xunit;

namespace OrderEntryTests
{
    /// <summary>
    /// Opening the form, changing the order type and the exchange, and clearing it.
    /// </summary>
    [Collection("Site")]
    public class FormTests
    {
        [Fact]
        public void DesktopFormListsTheUsersExchangesAndTheFirstExchangesChoices()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // No query means no MS value and no FromPageNo, so the form is filled from the user's
            // settings alone.
            objClient.Get("");

            // The segment table's order with both NSE rows merged into one entry; MSE-FIM and
            // BSECDS are absent, which follows from that user's LoginAllowed bits and MSE-FIM
            // setting.
            Assert.Equal(new[] { "NSE", "BSE", "MCX", "NCDEX", "MSE CASH", "NSECDS", "MSE DERIVATIVES" }, objClient.Options("OE_selEx"));
            // NSE comes first, so its instruments fill the list: EQUITIES from one row, then the
            // four derivatives from the next.
            Assert.Equal(new[] { "EQUITIES", "FUTIDX", "FUTSTK", "OPTIDX", "OPTSTK" }, objClient.Options("OE_cboInstName"));
            // EQUITIES gets the delivery and margin texts, and the Margin Plus entry appears
            // because the user has MarginPlusAllowed set.
            Assert.Equal(new[] { "DELIVERY", "MARGIN", "MARGIN PLUS" }, objClient.Options("OE_selProdType"));
            Assert.Equal("NSE", objClient.Selected("OE_selEx"));
            Assert.Equal(new[] { "DAY", "IOC", "GTD" }, objClient.Options("OE_selVal"));
            Assert.Contains(">BUY</label>", objClient.Html);
            Assert.Contains(">SELL</label>", objClient.Html);
            Assert.Contains(">RL</label>", objClient.Html);
            Assert.Contains(">SL</label>", objClient.Html);
            // Without an MS value, CA is not among the order types.
            Assert.DoesNotContain(">CA</label>", objClient.Html);
            Assert.Contains("<span id=\"spanClientID\">CLIENT01</span>", objClient.Html);
        }

        [Fact]
        public void MarketSegmentQueryChangesTheOrderTypesAndFields()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // MS sets the control's RequestMarketSegment; with "1", CA is offered and series is
            // the only scrip field shown.
            objClient.Get("?MS=1");
            Assert.Contains(">CA</label>", objClient.Html);
            foreach (string strDiv in new[] { "OE_divExpDate", "OE_divStkPrice", "OE_divOptType" })
                Assert.Contains("display:none", objClient.Tag(strDiv));
            Assert.DoesNotContain("display:none", objClient.Tag("OE_divSeries"));

            // With "4", CA is gone, series, strike, option type and protection are hidden, and the
            // expiry date is shown.
            objClient.Get("?MS=4");
            Assert.DoesNotContain(">CA</label>", objClient.Html);
            foreach (string strDiv in new[] { "OE_divSeries", "OE_divStkPrice", "OE_divOptType", "OE_divProt" })
                Assert.Contains("display:none", objClient.Tag(strDiv));
            Assert.Contains("display:block", objClient.Tag("OE_divExpDate"));
        }

        [Fact]
        public void PhoneGetsTheMobileLayout()
        {
            SiteClient objClient = new SiteClient(SiteClient.Phone);
            objClient.Get("");
            Assert.Contains("class=\"stTxt pA2\"", objClient.Tag("OE_divMOE"));
            // The bond fields stay hidden on a plain GET, even on a phone.
            foreach (string strDiv in new[] { "OE_divYield", "OE_divTrigYield", "OE_divDirtyPrice" })
                Assert.Contains("display:none", objClient.Tag(strDiv));
            Assert.Contains("var bMobileDevice = true;", objClient.Html);
        }

        [Fact]
        public void OrderTypeSwitchesTheTriggerPriceAndDisclosedQuantity()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            // Choosing the order type item with value "3" opens the trigger price and locks the
            // disclosed quantity, clearing the 5 that was posted.
            objClient.Post(new Dictionary<string, string> { { "OE$rblOrdType", "3" }, { "OE$txtDiscQty", "5" } }, null, "OE$rblOrdType$1");
            Assert.False(objClient.IsDisabled("OE_txtTrigPrice"));
            Assert.True(objClient.IsDisabled("OE_txtDiscQty"));
            Assert.Equal("", objClient.Value("OE_txtDiscQty"));

            // The trigger price stays open through the symbol's own post back
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", "RELIANCE" } }, null, "OE$txtSymbol");
            Assert.False(objClient.IsDisabled("OE_txtTrigPrice"));

            // Going back to value "1" locks the trigger price, clears the posted 2500 and opens
            // the disclosed quantity again.
            objClient.Post(new Dictionary<string, string> { { "OE$rblOrdType", "1" }, { "OE$txtTrigPrice", "2500" } }, null, "OE$rblOrdType$0");
            Assert.True(objClient.IsDisabled("OE_txtTrigPrice"));
            Assert.Equal("", objClient.Value("OE_txtTrigPrice"));
            Assert.False(objClient.IsDisabled("OE_txtDiscQty"));

            // NSE futures keep the disclosed quantity locked
            objClient.Post(new Dictionary<string, string> { { "OE$cboInstName", "FUTIDX" }, { "OE$rblOrdType", "3" } }, null, "OE$rblOrdType$1");
            // After the same round trip on FUTIDX the disclosed quantity stays locked, unlike on
            // EQUITIES.
            objClient.Post(new Dictionary<string, string> { { "OE$rblOrdType", "1" } }, null, "OE$rblOrdType$0");
            Assert.True(objClient.IsDisabled("OE_txtDiscQty"));
        }

        [Fact]
        public void ChangingTheExchangeRefillsItsLists()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            // Posting with selEx as the event target makes the control refill its lists for NCDEX.
            objClient.Post(new Dictionary<string, string> { { "OE$selEx", "NCDEX" } }, null, "OE$selEx");

            Assert.Equal("NCDEX", objClient.Selected("OE_selEx"));
            // NCDEX's row of the segment table gives FUTCOM and COMDTY, and FUTCOM gets the carry
            // forward and intraday texts.
            Assert.Equal(new[] { "FUTCOM", "COMDTY" }, objClient.Options("OE_cboInstName"));
            Assert.Equal(new[] { "CARRYFORWARD", "INTRADAY", "MARGIN PLUS" }, objClient.Options("OE_selProdType"));
            Assert.Equal(new[] { "DAY", "IOC", "GTD" }, objClient.Options("OE_selVal"));

            // Each device lays the form out again for the new exchange: Protection % is hidden on NSE EQUITIES only
            foreach (string strAgent in new[] { SiteClient.Desktop, SiteClient.Phone, SiteClient.Tablet })
            {
                // A new client for each user agent, each starting from a GET, so the NSE, MCX, NSE
                // round trip is checked on every layout.
                objClient = new SiteClient(strAgent);
                objClient.Get("");
                Assert.Contains("display:none", objClient.Tag("OE_divProt"));
                objClient.Post(new Dictionary<string, string> { { "OE$selEx", "MCX" } }, null, "OE$selEx");
                Assert.DoesNotContain("display:none", objClient.Tag("OE_divProt"));
                objClient.Post(new Dictionary<string, string> { { "OE$selEx", "NSE" } }, null, "OE$selEx");
                Assert.Contains("display:none", objClient.Tag("OE_divProt"));
            }
        }

        [Fact]
        public void ClearEmptiesTheFieldsAndResetsTheLists()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            // Switching to MCX first means the clear must bring the exchange back as well as the
            // fields.
            objClient.Post(new Dictionary<string, string> { { "OE$selEx", "MCX" } }, null, "OE$selEx");
            objClient.Post(new Dictionary<string, string>
            {
                { "OE$txtSymbol", "GOLD" }, { "OE$txtQty", "2" }, { "OE$txtPrice", "75000" }, { "OE$txtDiscQty", "1" },
                { "OE$rblBS", "2" }, { "OE$selProdType", "M" }, { "OE$selVal", "IOC" }
            }, "btnClear");

            // Each text field the post filled comes back empty.
            Assert.Equal("", objClient.Value("OE_txtSymbol"));
            Assert.Equal("", objClient.Value("OE_txtQty"));
            Assert.Equal("", objClient.Value("OE_txtPrice"));
            Assert.Equal("", objClient.Value("OE_txtDiscQty"));
            // The first buy/sell item is checked again, and each list returns to its first entry:
            // NSE, EQUITIES, DELIVERY and DAY.
            Assert.Contains("checked", objClient.Tag("OE_rblBS_0"));
            Assert.Equal("NSE", objClient.Selected("OE_selEx"));
            Assert.Equal("EQUITIES", objClient.Selected("OE_cboInstName"));
            Assert.Equal("DELIVERY", objClient.Selected("OE_selProdType"));
            Assert.Equal("DAY", objClient.Selected("OE_selVal"));
        }
    }
}
