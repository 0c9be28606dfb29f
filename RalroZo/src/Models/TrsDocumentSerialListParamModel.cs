/*
 * Request carrying a list of document codes for batch actions.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class TrsDocumentSerialListParamModel
    {
        public List<long> CodeList { get; set; }
    }
}
