/*
 * Holds one article line of a DocumentParamModel request, with amounts, account ids, tracking text
 * and currency values.
 */
namespace RalroZo.Models
{
    public class ArticleModel
    {
        public int Index { get; set; }
        public long? Code { get; set; }
        public string Summary { get; set; }
        /// <summary>
        /// Debit and Credit are nullable decimals here, while ArticleViewModel uses plain decimals
        /// that read 0.
        /// </summary>
        public decimal? Debit { get; set; }
        public decimal? Credit { get; set; }
        public long? TafsilId { get; set; }
        public long? CostCenterId { get; set; }
        public long? ProjectId { get; set; }
        public long MoainCode { get; set; }
        public string TrackingCode { get; set; }

        public string TrackingDate { get; set; }
        public decimal? CurrencyDebit { get; set; }
        public decimal? CurrencyCredit { get; set; }
        public long? CurrencyCode { get; set; }
        public decimal? CurrencyRate { get; set; }
    }
}
