/*
 * Holds the product type texts as compile-time constants; ValidateOrder in OrderEntry compares an
 * order's PRODUCTTYPE tag with the Margin Plus text to decide whether to check a stop-loss trigger
 * against the price.
 */
namespace FT.Constant
{
    /// <summary>
    /// Texts of the product types as the lists show them.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Compared exactly, with case, against the PRODUCTTYPE tag.
        /// </summary>
        public const string C_S_PRODUCTTYPE_MP_TEXT = "MARGIN PLUS";
        public const string C_S_PRODUCTTYPE_MARGIN_TEXT = "MARGIN";
        public const string C_S_PRODUCTTYPE_DELIVERY_TEXT = "DELIVERY";
        public const string C_S_PRODUCTTYPE_INTRADAY_TEXT = "INTRADAY";
        public const string C_S_PRODUCTTYPE_CARRYFORWARD_TEXT = "CARRYFORWARD";
        public const string C_S_PRODUCTTYPE_AMO_MARGIN_TEXT = "AMO MARGIN";
        public const string C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT = "AMO DELIVERY";
        public const string C_S_PRODUCTTYPE_AMO_INTRADAY_TEXT = "AMO INTRADAY";
        public const string C_S_PRODUCTTYPE_AMO_CARRYFORWARD_TEXT = "AMO CARRYFORWARD";
    }
}
