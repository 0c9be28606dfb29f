/*
 * Discount list combo filter with an optional price list code and a string date.
 */
namespace RalroZo.Models
{
    public class GetDiscountListParamModel : FilterComboParamModel
    {
        public long? PriceListCode { get; set; }
        public string Date { get; set; }
    }
}
