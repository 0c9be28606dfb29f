/*
 * Pay/receive list filter on FilterMultiSelectParamModel. It adds a ShowOnlyTrs flag, the
 * operation type as a string, a from/to code range, nullable IsCertain and MySelf flags, and
 * string dates.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class PayReceivedFilterParamModel : FilterMultiSelectParamModel
    {
        public bool ShowOnlyTrs { get; set; }
        public string TrsOperationType { get; set; }
        public long FromCode { get; set; }
        public long ToCode { get; set; }
        public bool? IsCertain { get; set; }
        public bool? MySelf { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
