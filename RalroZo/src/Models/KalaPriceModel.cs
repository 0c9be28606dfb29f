/*
 * Plain data carrier for one item's price details with no logic. NewPrice, NewBuyPrice and
 * Discount are strings, so callers must parse them before doing arithmetic.
 */
namespace RalroZo.Models
{
    public class KalaPriceModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string Shenaseh { get; set; }
        public string NameUnit { get; set; }
        public string Unit { get; set; }
        public string NewPrice { get; set; }
        public string NewBuyPrice { get; set; }
        public string TaxType { get; set; }
        public string Discount { get; set; }
        /// <summary>
        /// IsPercent is a separate flag, and nothing here ties it to how Discount is read.
        /// </summary>
        public bool IsPercent { get; set; }
        public int DecimalCount { get; set; }
        public int State_SerialKala { get; set; }
        public decimal ZaribTabdil { get; set; }
    }
}
