/*
 * Multi-select filter request from FilterMultiSelectParamModel with an optional single code.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class FundDocumentSerialFilterParamModel : FilterMultiSelectParamModel
    {
        public long? Code { get; set; }
    }
}
