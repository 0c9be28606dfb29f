/*
 * Grid request from FilterParamModel with a non-null document code that defaults to 0.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class TrsDocumentSerialFilterParamModel : FilterParamModel
    {
        public long Code { get; set; }
    }

}
