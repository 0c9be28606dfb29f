/*
 * Carries the input for a store handling run: the store, the handling user, an empty tag count,
 * local start and end dates as strings, and the products it covers.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class StoreHandlingParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long StoreCode { get; set; }
        public long HandlingUserCode { get; set; }
        //تعداد برچسب خالی
        public long EmptyTagCount { get; set; }
        /// <summary>
        /// Dates arrive as local-format strings, and no parsing or ordering check happens here.
        /// </summary>
        public string StartDateLocal { get; set; }
        public string EndDateLocal { get; set; }
        //کالاهایی که حواله رسید شود
        public List<ProductCodeModel> ProductList { get; set; }
    }

   
    
}
