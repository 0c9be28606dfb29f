/*
 * Read-side shapes used for pay and receive data: a compact cheque row, a cost/income type, a
 * customer account entry with its currency and child counts, and a full detail row for one
 * transaction. They hold values only and carry no logic.
 */
using RalroZo.Utils;
using System;
using System.Data.SqlClient;
using Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Logging;

namespace RalroZo.Models
{
    /// <summary>
    /// The receipt date is kept twice: as a nullable DateTime and as local-format text.
    /// </summary>
    public class ChequeLiteModel
    {
        public string StateName { get; set; }
        public string ChequeNumber { get; set; }
        public string ChequeBookName { get; set; }
        public string BankName { get; set; }
        public string CustomerName { get; set; }
        public long BankCode { get; set; }
        public long ChequeBookCode { get; set; }
        public long CustomerCode { get; set; }
        public decimal Price { get; set; }
        public string Summery { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public string ReceiptDateLocal { get; set; }
        public string PrintForm { get; set; }
    }

    public class CostIncomeTypeModel
    {
        /// <summary>
        /// Code is a string here, while MoainCode is a long.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        public long MoainCode { get; set; }
    }

    public class CustomerMoainModel
    {
        /// <summary>
        /// Id and Code are both strings; TafsilCode is a separate long.
        /// </summary>
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public long MoainCode { get; set; }
        public long CurrencyCode { get; set; }
        /// <summary>
        /// CurrencyDecimalCount travels with the row alongside the currency's code and name.
        /// </summary>
        public int CurrencyDecimalCount { get; set; }
        public string CurrencyName { get; set; }
        /// <summary>
        /// There are three child counts, one each for tafsil, cost center and project, plus the
        /// Level enum.
        /// </summary>
        public int ChildCountTafsil { get; set; }
        public int ChildCountCostCenter { get; set; }
        public int ChildCountProject { get; set; }
        public TafsilLevelEnum Level { get; set; }
        public long TafsilCode { get; set; }
    }

    public class PayReceiveDetailsModel
    {
        public long Code { get; set; }
        public long Year { get; set; }
        /// <summary>
        /// Date and RegDate each appear as a nullable DateTime and as local text.
        /// </summary>
        public DateTime? Date { get; set; }
        public string DateLocal { get; set; }
        public DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }
        public string TrsTypeName { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public long TrsOperationCode { get; set; }
        public string TrsOperationName { get; set; }
        public decimal Price { get; set; }
        public string StateName { get; set; }
        public bool IsCertain { get; set; }
        public string ExporterName { get; set; }
        public long ExporterCode { get; set; }
        public string Summery { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The cheque, document, factor, transfer, cash desk and bank links are nullable, unlike
        /// AccReferenceCode and ExporterCode, which read 0 when unset.
        /// </summary>
        public long? ReceivedChequeCode { get; set; }
        public long? PaidChequeCode { get; set; }
        public long? AccDocumentCode { get; set; }
        public long AccReferenceCode { get; set; }
        public string CurrencyName { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public long? FactorSerial { get; set; }
        public long? TransferCode { get; set; }
        public long? FromCashDeskCode { get; set; }
        public long? ToCashDeskCode { get; set; }
        public long? FromBankCode { get; set; }
        public long? ToBankCode { get; set; }
        public string TrackingCode { get; set; }
        /// <summary>
        /// TrackingDate is a string here, not a DateTime.
        /// </summary>
        public string TrackingDate { get; set; }

        public long __RC { get; set; }
    }
}
