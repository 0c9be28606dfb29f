/*
 * One row of a cheque's history. For each operation it carries the document and tracking dates,
 * the operation type and name, and the amount. It also links to the article, accounting document
 * and customer, and carries currency details and the cheque's bank or cash desk and state.
 */
namespace RalroZo.Models
{
    public class ChequeDetailModel
    {
        /// <summary>
        /// Each date comes both as a nullable DateTime and as a separate Local string. These are
        /// independent properties, so nothing here keeps them in step.
        /// </summary>
        public System.DateTime? DocumentDate { get; set; }
        public string DocumentDateLocal { get; set; }
        public System.DateTime? TrackingDate { get; set; }
        public string TrackingDateLocal { get; set; }
        public long ArticleCode { get; set; }
        public long ReferenceCode { get; set; }
        public long DocumentCode { get; set; }
        public long OperationTypeCode { get; set; }
        public string OperationName { get; set; }
        public decimal Price { get; set; }
        public string RegDateLocal { get; set; }
        public string Summery { get; set; }
        public long ChequeCode { get; set; }
        public string ChequeNumber { get; set; }
        public long AccDocumentCode { get; set; }
        public long ArticleLinkCode { get; set; }
        public string ArticleSummery { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// A string, unlike Price which is decimal; CurrencyRate and CurrencyDecimalCount sit
        /// alongside it.
        /// </summary>
        public string CurrencyPrice { get; set; }
        public long CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        public decimal CurrencyRate { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public int ChequeType { get; set; }
        public string BankCashDeskName { get; set; }
        public long BankCashDeskCode { get; set; }
        public string BankName { get; set; }
        public string ChequeStateName { get; set; }
        public long ChequeStateCode { get; set; }
        public long OtherMoainCode { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
