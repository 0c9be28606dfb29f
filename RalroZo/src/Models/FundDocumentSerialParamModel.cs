/*
 * Request that carries a single Code value for a fund document.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class FundDocumentSerialParamModel
    {
        public long Code { get; set; }
    }
}
