/*
 * Grid request extending FilterParamModel with an optional cheque book code and a from/to date
 * range held as strings.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class ChequeLiteFilterParamModel : FilterParamModel
    {
        public long? ChequeBookCode { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
