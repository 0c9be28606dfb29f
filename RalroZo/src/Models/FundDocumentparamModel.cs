/*
 * Save request for a fund document: header and article param shapes plus a PrintAfter flag.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class FundDocumentParamModel
    {
        public FundDocumentHeaderParamModel Header { get; set; }
        public List<FundDocumentArticleParamModel> Articles { get; set; }
        public bool PrintAfter { get; set; }
    }
}
