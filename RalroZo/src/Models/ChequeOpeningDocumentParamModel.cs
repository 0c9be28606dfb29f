/*
 * Input for a cheque opening document: a list of article parameters plus one date, summary and
 * account set, given as MoainCode with optional tafsil, cost center and project codes, for the
 * whole document.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class ChequeOpeningDocumentParamModel
    {
        public List<TrsDocumentArticleParamModel> TrsArticleList { get; set; }
        public string DocumentDateLocal { get; set; }
        public string Summary { get; set; }
        public long MoainCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
    }
}
