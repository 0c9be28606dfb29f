/*
 * Transfer documents between cash desks and banks. The parameter class holds source and target
 * codes, the amount, currency and date. TransferDocumentModel adds names, request and document
 * dates, and a document number and code, and the filter adds a transfer type.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class TransferDocumentParamModel
    {
        public long Code { get; set; }
        /// <summary>
        /// Source and target each come as a nullable cash desk code and a nullable bank code, so
        /// either kind can be left empty on each side.
        /// </summary>
        public long? FromCashDeskCode { get; set; }
        public long? ToCashDeskCode { get; set; }
        public long? FromBankCode { get; set; }
        public long? ToBankCode { get; set; }
        public string Summery { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Price is the only required money field here; CurrencyRate and CurrencyCode may be null.
        /// </summary>
        public decimal? CurrencyRate { get; set; } 
        public long? CurrencyCode { get; set; }
        public string TrsDocumentDateLocal { get; set; }
    }

    public class TransferDocumentModel: TransferDocumentParamModel
    {
        public string FromCashDeskName { get; set; }
        public string ToCashDeskName { get; set; }
        public string FromBankName { get; set; }
        public string ToBankName { get; set; }
        public System.DateTime? RequestDate { get; set; }
        public string RequestDateLocal { get; set; }
        public string CurrencyPrice { get; set; }
        public string CurrencyName { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public System.DateTime? TrsDocumentDate { get; set; }
        public long TrsDocumentNumber { get; set; }
        public long TrsDocumentCode { get; set; }
        public long __RC { get; set; }
    }

    public class TransferDocumentFilterParamModel : FilterMultiSelectComboParamModel
    {
        public EnumManager.TransferType Type { get; set; }
    }
}
