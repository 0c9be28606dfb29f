/*
 * Customer remainder request: the customer code is required, while the moain, cost center and
 * project codes are nullable.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class CustomerRemainderParamModel
    {
        public long CustomerCode { get; set; }
        public long? MoainCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
    }
}
