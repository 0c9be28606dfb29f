/*
 * Wraps a list of PriceParamModel entries so they travel as one parameter object.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class PriceListParamModel
    {
        public List<PriceParamModel> PriceList { get; set; }
    }
}
