/*
 * Holds the header of a DocumentParamModel request, typing the document type and state as enums.
 */
using RalroZo.Models;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class DocumentHeaderModel
    {
        public long AtfCode { get; set; }
        public string Summary { get; set; }
        public AccDocumentType DocumentTypeCode { get; set; }
        public AccDocumentStateCode DocumentStateCode { get; set; }
        public long? DocumentStateCodeMain { get; set; }
        public string DocumentDateLocal { get; set; }
        /// <summary>
        /// Code may be null, while CodeMain is a plain long that reads 0 when unset.
        /// </summary>
        public long? Code { get; set; }
        public long CodeMain { get; set; }
        public long DailyCode { get; set; }
    }
}
