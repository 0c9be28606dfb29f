/*
 * Request shape for a cheque operation. It holds optional cheque, cash desk, bank and customer
 * codes, paired From/To account codes, a price with currency price and rate, string tracking data,
 * and the TrsOperationType that picks the operation.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;
namespace RalroZo.Models
{
    public class TrsChequeOperationViewModel
    {
        public long? Code { get; set; }
        public long? ChequeCode { get; set; }
        public long? CashDeskCode { get; set; }
        public long? BankCode { get; set; }
        public long? CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public long? ToMoainCode { get; set; }
        public long? ToTafsilCode { get; set; }
        public long? ToCostCenterCode { get; set; }
        public long? ToProjectCode { get; set; }
        public long? FromMoainCode { get; set; }
        public long? FromTafsilCode { get; set; }
        public long? FromCostCenterCode { get; set; }
        public long? FromProjectCode { get; set; }
        public decimal? Price { get; set; }
        public decimal? CurrencyPrice { get; set; }
        public decimal? CurrencyRate { get; set; }
        /// <summary>
        /// Unlike the other codes, CurrencyCode is a non-null long and reads 0 when not sent.
        /// </summary>
        public long CurrencyCode { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public string Summery { get; set; }
        public TrsOperationType TrsOperationType { get; set; }
    }
}
