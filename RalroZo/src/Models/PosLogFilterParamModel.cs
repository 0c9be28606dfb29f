/*
 * Grid request from FilterParamModel narrowed to one POS code.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class PosLogFilterParamModel : FilterParamModel
    {
        public long PosCode { get; set; }
    }
}
