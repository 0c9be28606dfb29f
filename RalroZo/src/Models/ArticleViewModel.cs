/*
 * Describes one article row carrying ids, codes and names for each account level, amounts,
 * tracking text, currency data and the __RowNo_ and __RC values.
 */
namespace RalroZo.Models
{
    public class ArticleViewModel
    {
        public long GroupCode { get; set; }
        public string GroupName { get; set; }
        public string KolName { get; set; }
        public long KolCode { get; set; }
        public int Index { get; set; }
        public long? Code { get; set; }
        public string Summary { get; set; }
        /// <summary>
        /// Debit and Credit are plain decimals, so a missing amount reads 0, unlike the nullable
        /// amounts in ArticleModel.
        /// </summary>
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string TafsilName { get; set; }
        public long? TafsilId { get; set; }
        public long? CostCenterId { get; set; }
        public long? ProjectId { get; set; }
        public string MoainName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }

        public long? TafsilCode { get; set; }
        public long MoainCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
        public string TrackingCode { get; set; }

        public string TrackingDate { get; set; }
        public long? CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        public decimal? CurrencyRate { get; set; }
        /// <summary>
        /// Currency amounts are strings here although CurrencyRate is a decimal; ArticleModel holds
        /// the same amounts as nullable decimals.
        /// </summary>
        public string CurrencyDebit { get; set; }
        public string CurrencyCredit { get; set; }
        public int CurrencyDecimalCount { get; set; }

        public long __RowNo_ { get; set; }

        public long __RC { get; set; }

    }
}
