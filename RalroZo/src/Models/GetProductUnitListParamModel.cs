/*
 * Asks for a product's units. All three keys, the codes included, are strings.
 */
namespace RalroZo.Models
{
    public class GetProductUnitListParamModel
    {
        public string ProductId { get; set; }
        public string PriceListCode { get; set; }
        public string DocumentTypeCode { get; set; }

    }
}
