using System;
using System.Collections.Generic;

namespace FT.TradingBL
{
    /// <summary>
    /// Bonds of the MSE-FIM segment.
    /// </summary>
    public class MCXSXFIM
    {
        /// <summary>
        /// Yield to maturity, in percent, of a bond at a clean price. The parameters: CouponRate (hundredths
        /// of a percent), Frequency (coupons a year), FaceValue, Redumption, NIP (coupons left), LIP (days
        /// since the last coupon) and DaysInYear. 0 when there are no parameters.
        /// </summary>
        public double ComputeYield(double dblCleanPrice, Dictionary<string, int> dYieldParameters)
        {
            if (dYieldParameters == null || dYieldParameters.Count == 0)
                return 0;

            int intFrequency = dYieldParameters["Frequency"];
            double dblCoupon = dYieldParameters["FaceValue"] * dYieldParameters["CouponRate"] / 10000.0 / intFrequency;
            double dblElapsed = dYieldParameters["LIP"] * intFrequency / (double)dYieldParameters["DaysInYear"];
            double dblDirtyPrice = dblCleanPrice + dblCoupon * dblElapsed;

            // The price falls as the yield rises: halve the interval until the price matches
            double dblLow = -0.99 * intFrequency;
            double dblHigh = 10.0;
            for (int intStep = 0; intStep < 200; intStep++)
            {
                double dblYield = (dblLow + dblHigh) / 2;
                if (PriceAtYield(dblYield, dblCoupon, dblElapsed, dYieldParameters) > dblDirtyPrice)
                    dblLow = dblYield;
                else
                    dblHigh = dblYield;
            }
            return Math.Round((dblLow + dblHigh) / 2 * 100, 4);
        }

        /// <summary>
        /// Dirty price of the bond at a yearly yield (a fraction): its coupons and redemption discounted.
        /// </summary>
        private static double PriceAtYield(double dblYield, double dblCoupon, double dblElapsed, Dictionary<string, int> dYieldParameters)
        {
            double dblRate = 1 + dblYield / dYieldParameters["Frequency"];
            double dblPrice = 0;
            for (int intCoupon = 1; intCoupon <= dYieldParameters["NIP"]; intCoupon++)
                dblPrice += dblCoupon / Math.Pow(dblRate, intCoupon - dblElapsed);
            return dblPrice + dYieldParameters["Redumption"] / Math.Pow(dblRate, dYieldParameters["NIP"] - dblElapsed);
        }
    }
}
