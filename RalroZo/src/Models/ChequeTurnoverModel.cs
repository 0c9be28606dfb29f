/*
 * ChequeTurnoverModel is one row of a cheque's turnover. It holds document and accounting links,
 * the operation, bank, cash desk and customer, the amount and the registration date.
 * ChequeTurnoverParamModel names a cheque by code together with an IsChequeIn flag.
 */
namespace RalroZo.Models
{
    public class ChequeTurnoverModel
    {
        public System.DateTime? DocumentDate { get; set; }
        public string DocumentDateLocal { get; set; }
        public long DocumentCode { get; set; }
        public long ArticleCode { get; set; }
        public long ArticleLinkCode { get; set; }
        public long AccDocumentCode { get; set; }
        public long ReferenceCode { get; set; }
        public long OperationTypeCode { get; set; }
        public string OperationName { get; set; }
        public long ChequeCode { get; set; }
        public long BankCode { get; set; }
        public long CashDeskCode { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string AccountName { get; set; }
        public decimal Price { get; set; }
        public string BankName { get; set; }
        public string CashDeskName { get; set; }
        public System.DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }

    public class ChequeTurnoverParamModel
    {
        /// <summary>
        /// This is an int, while the row model's ChequeCode is a long, so a request can only name
        /// codes up to int.MaxValue.
        /// </summary>
        public int ChequeCode { get; set; }
        public bool IsChequeIn { get; set; }
    }
}
