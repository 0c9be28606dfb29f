/*
 * Filter for one product's store stock, by string id and an optional year.
 */
namespace RalroZo.Models
{
    public class GetStoreStockParamModel:FilterParamModel
    {
        public string ProductId { get; set; }
        public long? Year { get; set; }

    }
}
