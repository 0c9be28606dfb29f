/*
 * Carries a list of price headers, each a CodeNameViewModel that also flags whether it is
 * required.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class PriceHeaderListParamModel
    {
        public List<PriceHeader> CustomerPriceList { get; set; }
    }
    public class PriceHeader : CodeNameViewModel
    {
        public bool IsRequire  { get; set; }
    }
}
