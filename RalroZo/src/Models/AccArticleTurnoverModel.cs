/*
 * Plain data holder for one turnover row, with settable properties and no behavior, so every value
 * is written by the code that builds the list, including the ones worked out row by row after the
 * query.
 */
using System;

namespace RalroZo.Models
{
    /// <summary>
    /// Voucher line of one tafsil's turnover over a set of Moains. The first row, with
    /// DocumentCode 0, holds the remained amount before the period. Remained, CurrencyRemained,
    /// RemainedState and the *Local dates are worked out after the query, row by row.
    /// </summary>
    public class AccArticleTurnoverModel
    {
        public long? ArticleCode { get; set; }
        public int Index { get; set; }
        public long? GroupCode { get; set; }
        public long? KolCode { get; set; }
        /// <summary>
        /// The chart path codes are nullable, so a row can leave out any level it does not carry,
        /// such as a voucher line with no tafsil, project or cost center.
        /// </summary>
        public long? MoainCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? ProjectCode { get; set; }
        public long? CostCenterCode { get; set; }
        /// <summary>
        /// This is not nullable, so a new instance starts at 0, the same value that marks the
        /// opening row; code that builds ordinary lines must set it.
        /// </summary>
        public long DocumentCode { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string DocumentDateLocal { get; set; }
        public long? DailyCode { get; set; }
        public long? SecondaryCode { get; set; }
        public long? AtfCode { get; set; }
        public long? AutoCode { get; set; }
        public DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }
        /// <summary>
        /// Debit and Credit are non-nullable and start at 0, so a line with only one side leaves
        /// the other at 0, and sums need no null check.
        /// </summary>
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public decimal CurrencyDebit { get; set; }
        public decimal CurrencyCredit { get; set; }
        /// <summary>
        /// Kept as plain decimals, so a row not yet processed reads 0 here while RemainedState
        /// stays null.
        /// </summary>
        public decimal Remained { get; set; }
        public decimal CurrencyRemained { get; set; }
        public string RemainedState { get; set; }
        public string Summery { get; set; }
        public long? CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        /// <summary>
        /// Unlike CurrencyDebit and CurrencyCredit, the rate is nullable, so a row may carry no
        /// rate while its currency amounts still read 0.
        /// </summary>
        public decimal? CurrencyRate { get; set; }
        public bool? IsCertain { get; set; }
        public bool? IsConfirm { get; set; }
        public long? ReferenceDocumentCode { get; set; }
        public bool? IsDebtor { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public string ChequeSerial { get; set; }
        public long? Year { get; set; }
        public string GroupName { get; set; }
        public string KolName { get; set; }
        public string MoainName { get; set; }
        public string TafsilName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }
        public string ExporterUsername { get; set; }
        public string ExporterSystemName { get; set; }
        public string DocumentSummery { get; set; }
        public long? ProjectId { get; set; }
        public long? CostCenterId { get; set; }
        public long? TafsilId { get; set; }
        public string MahalSanad { get; set; }
        public long? CodeSanadType { get; set; }
        public string NameTafsil { get; set; }
        public string LevelCaption { get; set; }
        public string ReferenceTbl { get; set; }
        public string ReferenceKey { get; set; }
    }
}
