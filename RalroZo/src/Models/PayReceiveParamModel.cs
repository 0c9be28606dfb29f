/*
 * Input for a pay or receive document: its articles, number, date, summary and an optional Code.
 */
using System.Collections.Generic;
namespace RalroZo.Models
{
    public class PayReceiveParamModel
    {
        public List<PayReceiveArticleParamModel> TrsArtikles { get; set; }
        public long DocumentNumber { get; set; }
        public string Date { get; set; }
        public string Summery { get; set; }
        public long? Code { get; set; }
    }
}
