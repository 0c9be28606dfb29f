/*
 * One article line of a sale document, holding quantity, amounts, tracking data and the product,
 * unit, currency and store it uses.
 */
using RalroZo.Utils;
using static Utils.DataAccess;
using static Utils.TextExtensions;

namespace RalroZo.Models
{
    public class SaleDocumentArtiklDto
    {
        /// <summary>
        /// Code, CodeMabnaDetail and CodePartProperty start at -1 rather than 0, and CurrenctRate
        /// starts at 1.
        /// </summary>
        public long Code { get; set; } = -1;
        public long SalMali { get; set; }
        public long CodeDocument { get; set; }
        public decimal Qty { get; set; }
        public string Summery { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public decimal Takhfif { get; set; }
        public decimal Costof { get; set; }
        public decimal Tax { get; set; }
        public decimal Toll { get; set; }
        public long? AccDocumentCode { get; set; }
        public decimal SumPrice { get; set; }
        public bool CanBeMabna { get; set; }
        public decimal RemainCount { get; set; }
        public string ProductSerialNumber { get; set; }
        /// <summary>
        /// Product, Unit and Currency are created with each instance, so they are non-null until
        /// replaced.
        /// </summary>
        public ProductParamModel Product { get; set; } = new ProductParamModel();
        public UnitParamModel Unit { get; set; } = new UnitParamModel();
        public decimal ZaribTabdil { get; set; }
        /// <summary>
        /// Price is the only nullable decimal. The other decimals start at 0, apart from
        /// CurrenctRate.
        /// </summary>
        public decimal? Price { get; set; }
        public long StoreCode { get; set; }
        public long CodeMabnaDetail { get; set; } = -1;
        public CurrencyModel Currency { get; set; } = new CurrencyModel();
        public decimal CurrenctRate { get; set; } = 1;
        public long CodePartProperty { get; set; } = -1;
    }
}
