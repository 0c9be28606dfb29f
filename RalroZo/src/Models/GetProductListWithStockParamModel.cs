/*
 * Filter for products with stock in one store on a string date.
 */
namespace RalroZo.Models
{
    public class GetProductListWithStockParamModel: FilterParamModel
    {
        public int StoreCode { get; set; }
        public string Date { get; set; }
    } 
}
