/*
 * Parameters for one product's shop details, keyed by string ProductId. Store, document type,
 * customer, in/out state and unit may be left null, and IsShopMode defaults to false.
 */
namespace RalroZo.Models
{
    public class GetProductShopDetailParamModel
    {
        public string ProductId { get; set; }
        public long? StoreCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public bool IsShopMode { get; set; }
        public long? CustomerCode { get; set; }
        public int? StateInOut { get; set; }
        public long? UnitCode { get; set; }

    }
}
