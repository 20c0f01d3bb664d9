/*
 * Opens the form with query strings shaped like rows of the order book, net position, carry
 * forward and market watch pages. Each test checks how fields are prefilled, locked and limited,
 * then submits and confirms through SiteClient and reads the resulting message. Reliance carries
 * the shared scrip, lot, tick and decimal parameters. OrderBookRow adds one order's fields and
 * ends with an empty GatewayOrderNo, so each test appends the order number it needs.
 */
using System.Collections.Generic;
using Xunit;

namespace OrderEntryTests
{
    /// <summary>
    /// The form opened prefilled from the order book, the net position, carry forward and the market watch.
    /// </summary>
    [Collection("Site")]
    public class OpenFromListTests
    {
        /// <summary>
        /// Starts with '&amp;' so it can follow the leading parameters. Prices go with DecLoc=100:
        /// a Price of 250500 is expected to show as 2505.00, and a TriggerPrice of 250000 as
        /// 2500.00.
        /// </summary>
        private const string Reliance = "&Exch=NSE&Inst=EQUITIES&Symbol=RELIANCE&Series=EQ&MktLot=1&PriceTick=5&DecLoc=100&Token=2885&MarketSegmentId=1";
        private const string OrderBookRow = "?FromPageNo=3&BuySell=1" + Reliance + "&Price=250500&OriginalQty=10&ProdType=DELIVERY"
            + "&ExchangeOrderNo=1100000000001&OrderType=SL&Validity=DAY&TriggerPrice=250000&DisclosedQty=5&OrderTime=10-Dec-2026%2009:30:00&GatewayOrderNo=";

        [Fact]
        public void OrderBookOrderIsShownLockedAndModified()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // Gateway order 1001 is the number the confirmation later reports as modified.
            objClient.Get(OrderBookRow + "1001");
            Assert.Equal("2505.00", objClient.Value("OE_txtPrice"));
            Assert.Equal("0", objClient.Value("OE_txtYield"));
            Assert.Equal("2500.00", objClient.Value("OE_txtTrigPrice"));
            Assert.Equal("10", objClient.Value("OE_txtQty"));
            // The symbol box is readonly rather than disabled, so SiteClient.Post still sends it.
            // The disabled exchange, instrument and product fields are left out of the post.
            Assert.True(objClient.IsDisabled("OE_selEx"));
            Assert.True(objClient.IsDisabled("OE_cboInstName"));
            Assert.True(objClient.IsDisabled("OE_selProdType"));
            Assert.Contains("readonly", objClient.Tag("OE_txtSymbol"));
            Assert.Equal("DELIVERY", objClient.Selected("OE_selProdType"));

            // Only price and quantity change; the rest of the order comes from the locked,
            // prefilled form.
            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "2510" }, { "OE$txtQty", "12" } }, "btnSubmit");
            Assert.Equal("", OrderTests.Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("Order 1001 modified: BUY 12 NSE EQUITIES RELIANCE at 2510", OrderTests.Message(objClient));

            // A disclosed quantity of 3000 against an original 5000 is shown as given, not
            // reduced.
            objClient.Get(OrderBookRow.Replace("OriginalQty=10", "OriginalQty=5000").Replace("DisclosedQty=5", "DisclosedQty=3000") + "1001");
            Assert.Equal("3000", objClient.Value("OE_txtDiscQty"));
        }

        [Fact]
        public void ModifyingAnOrderThatDoesNotExistIsRefused()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // The form for an unknown gateway order still opens and submits; the refusal appears
            // only at confirm.
            objClient.Get(OrderBookRow + "9999");
            objClient.Post(null, "btnSubmit");
            objClient.Post(null, "btnConfirm");
            Assert.Contains("<li>No such order: gateway order number 9999</li>", OrderTests.Message(objClient));
        }

        [Fact]
        public void NetPositionSquaresOffUpToTheNetQuantity()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // A net quantity of -50 with BuySell=2 prefills a sell of 50, the value without its
            // sign. Only two product types are offered.
            objClient.Get("?FromPageNo=5&BuySell=2&OriginalQty=-50&ProdType=D" + Reliance);
            Assert.Equal("50", objClient.Value("OE_txtQty"));
            Assert.Equal(new[] { "DELIVERY", "MARGIN" }, objClient.Options("OE_selProdType"));
            Assert.Contains("checked", objClient.Tag("OE_rblBS_1"));

            // A quantity of 60 exceeds the net 50 and is refused, while 50 passes below.
            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "2500" }, { "OE$txtQty", "60" } }, "btnSubmit");
            Assert.Contains("<li>Quantity cannot be more than the net position quantity.</li>", OrderTests.Message(objClient));

            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "2500" }, { "OE$txtQty", "50" } }, "btnSubmit");
            Assert.Equal("", OrderTests.Message(objClient));
            objClient.Post(null, "btnConfirm");
            Assert.Contains("SELL 50 NSE EQUITIES RELIANCE at 2500", OrderTests.Message(objClient));
        }

        [Fact]
        public void CarryForwardTakesTheSecondProductTypeAndItsNetQuantity()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // Page 6 gets the same row as the net position test but selects MARGIN, the second
            // product type, and checks quantities against the carry forward quantity.
            objClient.Get("?FromPageNo=6&BuySell=2&OriginalQty=-50&ProdType=D" + Reliance);
            Assert.Equal("MARGIN", objClient.Selected("OE_selProdType"));

            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "2500" }, { "OE$txtQty", "60" } }, "btnSubmit");
            Assert.Contains("<li>Quantity cannot be more than the carry forward quantity: 50</li>", OrderTests.Message(objClient));
        }

        [Fact]
        public void MarketWatchQuantityIsTheLotForNseAndOneForMcx()
        {
            SiteClient objClient = new SiteClient(SiteClient.Desktop);
            // MktLot=50 prefills 50 here, while the commodity row on the same client has MktLot=10
            // but prefills 1.
            objClient.Get("?FromPageNo=1&BuySell=1&Exch=NSE&Inst=FUTIDX&Symbol=NIFTY&ExpDate=31Dec2026&MktLot=50&PriceTick=5&DecLoc=100&Token=35001&MarketSegmentId=2&Price=24100");
            Assert.Equal("50", objClient.Value("OE_txtQty"));
            objClient.Post(null, "btnSubmit");
            objClient.Post(null, "btnConfirm");
            Assert.Contains("BUY 50 NSE FUTIDX NIFTY at 24100", OrderTests.Message(objClient));

            objClient.Get("?FromPageNo=1&BuySell=1&Exch=MCX&Inst=FUTCOM&Symbol=GOLD&ExpDate=05Feb2027&MktLot=10&PriceTick=100&DecLoc=100&Token=220822&MarketSegmentId=5&Price=75000");
            Assert.Equal("1", objClient.Value("OE_txtQty"));
        }

        /// <summary>
        /// Each SD string is expected to set one toggle class on the tablet's side switch, and the
        /// confirmed order then carries the matching side.
        /// </summary>
        [Theory]
        [InlineData("?SD=7=2885|11=2|14=250000", "toggleS", "SELL")]
        [InlineData("?SD=7=2885|12=-5", "toggleB", "BUY")]
        public void StreamingQuoteSetsTheTabletsBuySellToggle(string strQuery, string strToggle, string strSide)
        {
            SiteClient objClient = new SiteClient(SiteClient.Tablet);
            objClient.Get(strQuery);
            Assert.Contains(strToggle, objClient.Tag("OE_spanBuySell"));

            // No side field is among the changes, so the side on the order comes from the toggle
            // the GET set.
            objClient.Post(new Dictionary<string, string> { { "OE$txtSymbol", "RELIANCE" }, { "OE$txtQty", "1" }, { "OE$txtPrice", "2500" } }, "btnSubmit");
            objClient.Post(null, "btnConfirm");
            Assert.Contains(strSide + " 1 NSE EQUITIES RELIANCE at 2500", OrderTests.Message(objClient));
        }
    }
}
