/*
 * ProductsValidInStoreParamModel names one store and a list of product codes.
 * GetProductsValidInStoreParamModel extends FilterMultiSelectParamModel and filters one store's
 * products by a Valid flag.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class ProductsValidInStoreParamModel
    {
        public long StoreCode { get; set; }
        public List<long> ProductCodes { get; set; }
    }
    public class GetProductsValidInStoreParamModel:FilterMultiSelectParamModel
    {
        public long StoreCode { get; set; }
        public bool Valid { get; set; }
    }
}
