/*
 * Models for pay/receive documents built on TrsDocumentArticleParamModel.
 * PayReceiveArticleParamModel adds the customer and cost/income codes and paired From/To account
 * codes. PayReceiveArticleModel adds an index and display names. PayReceiveModel groups a header
 * with its articles and computes their total. TrsDocumentArticleModel and
 * PayReceiveArticleLiteModel are other article row shapes, and TrsPayReceiveResult is a small
 * result record.
 */
using RalroZo.Utils;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    /// <summary>
    /// Each side of an article has moain, tafsil, cost center and project codes, all nullable, so
    /// either side can be left empty.
    /// </summary>
    public class PayReceiveArticleParamModel : TrsDocumentArticleParamModel
    {
        public long? CostIncomeCode { get; set; }
        public long? CustomerCode { get; set; }
        public long? FromMoainCode { get; set; }
        public long? FromTafsilCode { get; set; }
        public long? FromCostCenterCode { get; set; }
        public long? FromProjectCode { get; set; }
        public long? ToMoainCode { get; set; }
        public long? ToTafsilCode { get; set; }
        public long? ToCostCenterCode { get; set; }
        public long? ToProjectCode { get; set; }
    }

    public class PayReceiveArticleModel : PayReceiveArticleParamModel
    {
        public long Index { get; set; }
        public string CostIncomeName { get; set; }
        public string CurrencyName { get; set; }
        public string ChequeBookName { get; set; }
        public string CashDeskName { get; set; }
        public string BankName { get; set; }
        public string FromMoainName { get; set; }
        public string ToMoainName { get; set; }
        public string FromTafsilName { get; set; }
        public string ToTafsilName { get; set; }
        public string FromProjectName { get; set; }
        public string ToProjectName { get; set; }
        public string FromCostCenterName { get; set; }
        public string ToCostCenterName { get; set; }
        public string CustomerName { get; set; }
        public string TrsOperationName { get; set; }
        /// <summary>
        /// CurrencyPrice is a string in this model but a decimal in TrsDocumentArticleModel.
        /// </summary>
        public string CurrencyPrice { get; set; }
        public int CurrencyDecimalCount { get; set; }
    }

    /// <summary>
    /// Result record holding a Code, the CurrentYear, an IsPrint flag and a Message text.
    /// </summary>
    public class TrsPayReceiveResult
    {
        public long Code { get; set; }
        public long CurrentYear { get; set; }

        public bool IsPrint { get; set; }

        public string Message { get; set; }
    }

    public class PayReceiveArticleLiteModel
    {
        public string TrsOperationTypeName { get; set; }
        public string Summery { get; set; }
        public string FromTo { get; set; }
        public string AccountName { get; set; }
        public string AccountNameFull { get; set; }
        public string CurrencyName { get; set; }
        public string TrackingCode { get; set; }
        /// <summary>
        /// TrackingDate is held as a nullable DateTime and again as local text in
        /// TrackingDateLocal.
        /// </summary>
        public DateTime? TrackingDate { get; set; }
        public string TrackingDateLocal { get; set; }
        public long? ChequeBookCode { get; set; }
        public string ChequeBookName { get; set; }
        public long? ChequeType { get; set; }
        public string CashDeskName { get; set; }
        public string CustomerName { get; set; }
        public string MoainName { get; set; }
        public string TafsilName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }
        public decimal Price { get; set; }
        public string CurrencyPrice { get; set; }
        public long CurrencyCode { get; set; }
        /// <summary>
        /// CurrencyRate and CurrencyCode are non-nullable, so they read 0 when not set.
        /// </summary>
        public decimal CurrencyRate { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public long TrsArticleCode { get; set; }
        public long __RC { get; set; }
    }

    public class PayReceiveModel
    {
        public PayReceiveModel()
        {
        }

        /// <summary>
        /// Articles starts as an empty list, while Header has no initializer and stays null until
        /// assigned.
        /// </summary>
        public List<PayReceiveArticleModel> Articles { get; set; } = new List<PayReceiveArticleModel>();
        public PayReceiveHeaderViewModel Header { get; set; }
        /// <summary>
        /// Recomputed on every read: each article's Price goes through ToDecimal and the results
        /// are added, so articles priced 100 and 250 give 350. A null Articles list gives 0, as
        /// does an empty one.
        /// </summary>
        public decimal SumPrice => Articles?.Sum(c => c.Price.ToDecimal()) ?? decimal.Zero;
    }

    public class PayReceiveHeaderViewModel
    {
        public long Code { get; set; }
        public long ReferenceCode { get; set; }
        public long Year { get; set; }
        public string DateLocal { get; set; }
        public DateTime? Date { get; set; }
        public long AccDocumentCode { get; set; }
        public bool IsCertain { get; set; }
        public DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }
        public string Summery { get; set; }
        public long UserCodeInsert { get; set; }
    }

    /// <summary>
    /// Links an article to TrsDocumentCode and TrsArticleCode. FactorSerial and Year are plain
    /// longs that default to 0.
    /// </summary>
    public class TrsDocumentArticleModel : TrsDocumentArticleParamModel
    {
        public long TrsDocumentCode { get; set; }
        public long TrsArticleCode { get; set; }
        public string TrsArticleSummery { get; set; }
        public long FactorSerial { get; set; }
        public long Year { get; set; }
        public long CustomerCode { get; set; }
        public string TrsTypeName { get; set; }
        public string CashDeskName { get; set; }
        public string BankName { get; set; }
        public string ChequeBookName { get; set; }
        public DateTime? TrackingDateEn { get; set; }
        /// <summary>
        /// MoainCode is a non-null long, while the tafsil, cost center and project codes are
        /// nullable.
        /// </summary>
        public long MoainCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
        public decimal CurrencyPrice { get; set; }
    }
}
