/*
 * Wraps one DiscountListModel as a single request body.
 */
namespace RalroZo.Models
{
    public class DiscountListParamModel
    {
        public DiscountListModel DiscountList { get; set; }
    }
}
