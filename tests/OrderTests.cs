using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace OrderEntryTests
{
    /// <summary>
    /// Placing, checking, editing and confirming orders.
    /// </summary>
    [Collection("Site")]
    public class OrderTests
    {
        /// <summary>
        /// Singleline lets the message span lines, and the lazy group stops at the first closing
        /// div. With no such div the group is empty, so a page without the box also reads as "".
        /// </summary>
        public static string Message(SiteClient objClient)
        {
            return Regex.Match(objClient.Html, "<div id=\"divMessage\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
        }

        public static int GatewayOrderNo(SiteClient objClient)
        {
            // Throws FormatException when the message holds no gateway order number, which fails
            // the calling test at that point.
            return int.Parse(Regex.Match(Message(objClient), "Gateway order number (\\d+)").Groups[1].Value);
        }

        /// <summary>
        /// Keys are form field names with '$'. The page's element ids use '_' in its place, and
        /// those ids are what Value and Tag take.
        /// </summary>
        private static Dictionary<string, string> Order(string strSymbol, string strQty, string strPrice)
        {
            return new Dictionary<string, string> { { "OE$txtSymbol", strSymbol }, { "OE$txtQty", strQty }, { "OE$txtPrice", strPrice } };
        }

        [Fact]
        public void NewOrderIsLookedUpCheckedAndConfirmedWithTheNextGatewayOrderNumber()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            objClient.Post(Order("RELIANCE", "10", "2500"), "btnSubmit");
            Assert.Equal("", Message(objClient));
            Assert.Equal("2885", objClient.Value("OE_hidToken"));
            Assert.Equal("1", objClient.Value("OE_hidMktLot"));
            Assert.Equal("5", objClient.Value("OE_hidPriceTick"));
            Assert.Equal("100", objClient.Value("OE_hidDCLoc"));
            Assert.Contains("readonly", objClient.Tag("OE_txtQty"));
            Assert.True(objClient.IsDisabled("OE_selEx"));
            Assert.Equal("BUY", objClient.Value("OE_txtOrdSide"));
            Assert.NotNull(objClient.Tag("btnConfirm"));

            // With no changes, the form goes back as the page stands, readonly fields included.
            // The disabled exchange list is left out, as a browser would leave it out.
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 10 NSE EQUITIES RELIANCE at 2500", Message(objClient));
            int intFirst = GatewayOrderNo(objClient);
            Assert.Contains("display:none", objClient.Tag("OE_divMOE"));

            objClient.Post(null, "btnNewOrder");
            Assert.DoesNotContain("display:none", objClient.Tag("OE_divMOE"));
            Assert.Equal("", objClient.Value("OE_txtSymbol"));
            Assert.Equal("", objClient.Value("OE_hidToken"));
            Assert.DoesNotContain("readonly", objClient.Tag("OE_txtQty"));

            objClient.Post(Order("SBIN", "5", "800"), "btnSubmit");
            objClient.Post(null, "btnConfirm");
            // Tests in the "Site" collection share one site and xUnit runs them one at a time, so
            // no other confirm can take a number between these two.
            Assert.Equal(intFirst + 1, GatewayOrderNo(objClient));
        }

        [Theory]
        [InlineData("", "EQUITIES", "10", "2500", "", "", "Please enter the symbol.")]
        [InlineData("NOSUCH", "EQUITIES", "10", "2500", "", "", "Symbol not found.")]
        [InlineData("NIFTY", "FUTIDX", "10", "24100", "", "", "Quantity must be a multiple of the market lot: 50")]
        [InlineData("RELIANCE", "EQUITIES", "10", "2500.03", "", "", "Price must be a multiple of the tick size: 0.05")]
        [InlineData("RELIANCE", "EQUITIES", "10", "2500", "3", "", "Please enter the trigger price of the stop loss order.")]
        [InlineData("RELIANCE", "EQUITIES", "10", "2500", "3", "2510", "Trigger price of a stop loss buy order cannot be above its price.")]
        [InlineData("RELIANCE", "EQUITIES", "-5", "2500", "", "", "Quantity must be a whole number above zero.")]
        public void OrderBreakingARuleIsRefusedWithItsMessage(string strSymbol, string strInst, string strQty, string strPrice,
            string strOrdType, string strTrigPrice, string strMessage)
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            Dictionary<string, string> dOrder = Order(strSymbol, strQty, strPrice);
            dOrder["OE$cboInstName"] = strInst;
            // An empty order type or trigger price leaves that field as the page sent it.
            if (strOrdType != "")
                dOrder["OE$rblOrdType"] = strOrdType;
            if (strTrigPrice != "")
                dOrder["OE$txtTrigPrice"] = strTrigPrice;
            objClient.Post(dOrder, "btnSubmit");

            Assert.Contains(strMessage, Message(objClient));
            // A refused order stays open for correction: Submit is still offered and the quantity
            // is not locked.
            Assert.NotNull(objClient.Tag("btnSubmit"));
            Assert.DoesNotContain("readonly", objClient.Tag("OE_txtQty"));
        }

        [Fact]
        public void DisclosedQuantityAboveQuantityAndClosedMarketAreRefused()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            Dictionary<string, string> dOrder = Order("RELIANCE", "10", "2500");
            dOrder["OE$txtDiscQty"] = "20";
            objClient.Post(dOrder, "btnSubmit");
            Assert.Contains("<li>Disclosed quantity cannot be more than the quantity.</li>", Message(objClient));

            // A fresh GET resets the form but keeps the session cookie.
            objClient.Get("");
            // Posting with no button and the list as event target stands in for the list's change
            // postback, which reloads the form for NCDEX before the order is entered.
            objClient.Post(new Dictionary<string, string> { { "OE$selEx", "NCDEX" } }, null, "OE$selEx");
            objClient.Post(Order("GUARSEED", "5", "5500"), "btnSubmit");
            Assert.Contains("<li>Market is closed: NCDEX</li>", Message(objClient));
            Assert.NotNull(objClient.Tag("btnSubmit"));
        }

        [Fact]
        public void EditUnlocksTheOrderAndTheChangedOrderIsConfirmed()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            objClient.Post(Order("RELIANCE", "10", "2500"), "btnSubmit");
            objClient.Post(null, "btnEdit");
            Assert.DoesNotContain("readonly", objClient.Tag("OE_txtQty"));
            Assert.False(objClient.IsDisabled("OE_selEx"));
            Assert.NotNull(objClient.Tag("btnSubmit"));

            // Only the quantity changes; every other field is posted back as the edited page holds
            // it.
            objClient.Post(new Dictionary<string, string> { { "OE$txtQty", "20" } }, "btnSubmit");
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 20 NSE EQUITIES RELIANCE at 2500", Message(objClient));
        }

        [Fact]
        public void ChangedSymbolIsLookedUpAgainAndAnUnchangedOneIsNot()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            // The first submit is refused on its price, so the second one changes the symbol and
            // the price. "Symbol not found." then shows that the new symbol was looked up again.
            objClient.Post(Order("RELIANCE", "1", "2500.01"), "btnSubmit");
            objClient.Post(Order("NOSUCH", "1", "2500.05"), "btnSubmit");
            Assert.Contains("Symbol not found.", Message(objClient));

            objClient.Post(Order("RELIANCE", "1", "2500"), "btnSubmit");
            objClient.Post(null, "btnEdit");
            objClient.Post(Order("SBIN", "1", "800"), "btnSubmit");
            // After Edit, the changed symbol gets a new look-up and its own token.
            Assert.Equal("3045", objClient.Value("OE_hidToken"));

            // A new look-up with a wrong series would not find the scrip
            objClient.Post(null, "btnEdit");
            objClient.Post(new Dictionary<string, string> { { "OE$txtSeries", "BE" } }, "btnSubmit");
            Assert.Equal("", Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 1 NSE EQUITIES SBIN at 800", Message(objClient));
        }

        [Fact]
        public void CoverOrderShowsForNseFuturesAndIsPlaced()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            objClient.Get("");
            Assert.Contains("display:none", objClient.Tag("OE_divCOL"));

            // The query string picks the exchange and instrument on first load, and that choice is
            // what shows the cover order box.
            objClient.Get("?Exch=NSE&Inst=FUTIDX");
            Assert.DoesNotContain("display:none", objClient.Tag("OE_divCOL"));
            Assert.False(objClient.IsDisabled("OE_chkCOL"));

            // 50 is one NIFTY lot; 10 is refused by the lot rule in the theory above.
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", "NIFTY" }, { "OE$txtQty", "50" }, { "OE$txtPrice", "24100" }, { "OE$chkCOL", "on" } }, "btnSubmit");
            Assert.Equal("", Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 50 NSE FUTIDX NIFTY at 24100", Message(objClient));
        }

        [Fact]
        public void TabletPlacesASellOrderFromTheCheckBox()
        {
            SiteClient objClient = new SiteClient(SiteClient.Tablet);
            objClient.Get("");
            // The tablet layout offers buy or sell as one check box in place of a radio list.
            Assert.Equal(new[] { "RL", "SL" }, objClient.Options("OE_selOrdType"));
            Assert.NotNull(objClient.Tag("OE_chkBS"));
            Assert.Null(objClient.Tag("OE_rblBS"));

            Dictionary<string, string> dOrder = Order("RELIANCE", "3", "2500");
            // A checked box makes the order a sell; when left unchecked, the box posts nothing.
            dOrder["OE$chkBS"] = "on";
            objClient.Post(dOrder, "btnSubmit");
            Assert.Equal("", Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("SELL 3 NSE EQUITIES RELIANCE at 2500", Message(objClient));
        }
    }
}
