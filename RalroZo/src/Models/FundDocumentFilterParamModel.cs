/*
 * Fund document list filter on FilterMultiSelectParamModel. It adds a string date range, an
 * optional serial range and an optional funder code, plus a nullable confirm flag that can be left
 * unset.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class FundDocumentFilterParamModel : FilterMultiSelectParamModel
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public long? FromDocumentSerial { get; set; }
        public long? ToDocumentSerial { get; set; }
        public long? FunderCode { get; set; }
        public bool? IsConfirm { get; set; }
    }
}
