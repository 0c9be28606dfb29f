/*
 * Lists of product ids and store codes used for looking up serials.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class GetSerialByProductIdParamModel
    {
        public List<string> ProductIds { get; set; }
        public List<long> StoreCodes { get; set; }
    }
}
