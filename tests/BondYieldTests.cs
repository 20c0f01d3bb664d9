using System.Collections.Generic;
using Xunit;

namespace OrderEntryTests
{
    /// <summary>
    /// The MSE-FIM bond of stubs/OMS.xml opened from the market watch on a phone: a 7.50% coupon paid twice
    /// a year, face value and redemption 100, eight coupons left, no days since the last one.
    /// </summary>
    [Collection("Site")]
    public class BondYieldTests
    {
        /// <summary>
        /// Each test appends the MarginTypeIndicator value. CouponRate is in hundredths of a
        /// percent: 750 is 7.50%.
        /// </summary>
        private const string BondRow = "?MS=6&FromPageNo=1&BuySell=1&Exch=MSE-FIM&Inst=GSEC&Symbol=GS2030&Series=GS&ExpDate=15Dec2030"
            + "&MktLot=1&PriceTick=1&DecLoc=100&Token=9001&MarketSegmentId=53&Price=100&CouponRate=750&Frequency=2&FaceValue=100"
            + "&Redumption=100&NIP=8&LIP=0&DaysInYear=365&MarginTypeIndicator=";

        [Fact]
        public void CleanPriceShowsTheYieldToMaturity()
        {
            SiteClient objClient = new SiteClient(SiteClient.Phone);
            objClient.Get(BondRow + "1");
            // With indicator 1 the yield is an output only, worked out from the price.
            Assert.True(objClient.IsDisabled("OE_txtYield"));

            // 98 = 3.75 x (1 - 1.04048^-8) / 0.04048 + 100 x 1.04048^-8: 8.10% a year
            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "98" } }, null, "OE$txtPrice");
            Assert.Equal("8.10", objClient.Value("OE_txtYield"));

            // At a price equal to the face value the yield equals the coupon rate: 7.50.
            objClient.Post(new Dictionary<string, string> { { "OE$txtPrice", "100" } }, null, "OE$txtPrice");
            Assert.Equal("7.50", objClient.Value("OE_txtYield"));
        }

        [Fact]
        public void BondEnteredByYieldDisablesThePrice()
        {
            SiteClient objClient = new SiteClient(SiteClient.Phone);
            // With indicator 6 the order is entered by yield, so the price box is locked and both
            // yields are open.
            objClient.Get(BondRow + "6");
            Assert.True(objClient.IsDisabled("OE_txtPrice"));
            Assert.False(objClient.IsDisabled("OE_txtTrigYield"));
            Assert.False(objClient.IsDisabled("OE_txtYield"));
        }
    }
}
