/*
 * Two price list numbers, an integer change type and a decimal value, plus optional product or
 * group codes that narrow the copy.
 */
namespace RalroZo.Models
{
    public class  CopyPriceListParamModel
    {
        public int PriceListA { get; set; }
        public int PriceListB { get; set; }
        public int ChangeType { get; set; }
        public decimal Value { get; set; }
        public long? ProductCode { get; set; }
        public long? GroupCode { get; set; }
    }
}
