/*
 * Single-date parameters: ToDate or FromDate alone, and variants that pair each date with a list
 * of product codes. RialStoreParamModel extends the ToDate variant.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class  ToDateParamModel
    {
         public string ToDate { get; set; }
    }

    public class FromDateParamModel
    {
        public string FromDate { get; set; }
    }
    public class ToDateRialStoreParamModel
    {
        public string ToDate  { get; set; }
        public List<long> ProductCodeList { get; set; }
    }
    public class FromDateRialStoreParamModel
    {
        public string FromDate  { get; set; }
        public List<long> ProductCodeList { get; set; }
    }
}
