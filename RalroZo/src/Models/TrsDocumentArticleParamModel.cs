/*
 * One Trs document article: a cash desk, bank or cheque reference with tracking data, amount,
 * currency, summary and operation type.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class TrsDocumentArticleParamModel
    {
        public long Code { get; set; }
        public long? CashDeskCode { get; set; }
        public long? BankCode { get; set; }
        public long? ChequeBookCode { get; set; }
        public long? ChequeCode { get; set; }
        public long? ChequeType { get; set; }
        public string ChequeBankName { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public int? TrsType { get; set; }
        public decimal? Price { get; set; }
        public long? CurrencyCode { get; set; }
        public decimal? CurrencyRate { get; set; }
        public string Summery { get; set; }
        public string TelEtc { get; set; }
        /// <summary>
        /// Not nullable, so if left unset it holds the enum's zero value. Every other field except
        /// Code starts as null.
        /// </summary>
        public EnumManager.TrsOperationType TrsOperationType { get; set; }
    }
}
