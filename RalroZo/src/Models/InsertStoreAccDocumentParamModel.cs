/*
 * Lists factor article codes, plus a document date string and a summary, for inserting one store
 * document.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class InsertStoreAccDocumentParamModel
    {
        public List<long> FactorArticleCodeList { get; set; }
        public string DocumentDate { get; set; }
        public string Summery { get; set; }
    }
}
