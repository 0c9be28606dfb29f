/*
 * Request carrying one Trs document code.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class TrsDocumentSerialParamModel
    {
        public long Code { get; set; }
    }
}
