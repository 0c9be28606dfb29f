/*
 * Describes one currency balance row keyed by Moain code and optional tafsil, cost center and
 * project codes, with names, ids, amounts, currency details and the __RowNo_ and __RC values.
 */
namespace RalroZo.Models
{

    public class CurrencyAccountBalanceModel
    {
        public long MoainCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }

        public string MoainName { get; set; }
        public string TafsilName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }

        public long? TafsilId { get; set; }
        public long? ProjectId { get; set; }
        public long? CostCenterId { get; set; }

        public decimal Debit { get; set; }
        public decimal Credit { get; set; }

        /// <summary>
        /// The currency remainders are strings while Debit and Credit are decimals, so the two
        /// groups are read differently.
        /// </summary>
        public string DebitCurrencyRemained { get; set; }
        public string CreditCurrencyRemained { get; set; }

        public long CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        public int CurrencyDecimalCount { get; set; }

        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
