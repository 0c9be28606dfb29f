/*
 * Holds one row of a price list: a product with its group, unit and main unit, seven numbered
 * price slots, the last incoming price with its currency code and rate, and a unit ratio.
 */
namespace RalroZo.Models
{
    public class PriceModel
    {
        public string ProductId { get; set; }
        public long? CodePart { get; set; }
        public long ProductGroupCode { get; set; }
        public string ProductGroupName { get; set; }
        public long ProductCode { get; set; }
        public string ProductName { get; set; }
        public long UnitCode { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// Decimal places for this unit, as delivered; no range is enforced here.
        /// </summary>
        public int UnitDecimalCount { get; set; }
        public long MainUnitCode { get; set; }

        public decimal Price0 { get; set; }  //قیمت خرید آخرین فاکتور خریدسیستم شماره 0
        public decimal Price1 { get; set; }
        public decimal Price2 { get; set; }
        public decimal Price3 { get; set; }
        public decimal Price4 { get; set; }
        public decimal Price5 { get; set; }
        public decimal Price6 { get; set; }
        /// <summary>
        /// LastPriceIn is paired with the currency code and rate on the next two lines, and no
        /// conversion between them happens in this class.
        /// </summary>
        public decimal LastPriceIn { get; set; }
        public long LastPriceInCurrencyCode { get; set; }
        public decimal LastPriceInCurrencyRate { get; set; }
        public decimal UnitRatio { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
