/*
 * Product combo filter. ProductGroupCode is a string here, unlike the numeric nullable StoreCode
 * beside it.
 */
namespace RalroZo.Models
{
    public class GetProductLiteListParamModel : FilterComboParamModel
    {
        public  string ProductGroupCode { get; set; }
        public  bool Service { get; set; }

        public long? StoreCode { get; set; }


    }
}
