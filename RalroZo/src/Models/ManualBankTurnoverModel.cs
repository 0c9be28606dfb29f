/*
 * Defines three stacked levels of bank turnover rows: the manual row, a view form adding a
 * tracking date and the __RowNo_ and __RC values, and an article form adding document code and
 * year.
 */
using System;

namespace RalroZo.Models
{
    public class ManualBankTurnoverModel
    {
        public string Summery { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public long Index { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDateLocal { get; set; }
        public string Description { get; set; }
        public decimal Remained { get; set; }
        /// <summary>
        /// Code, ConflictBankCode and LinkCode are nullable, so any of them may be null on a row.
        /// </summary>
        public long? Code { get; set; }
        public long? ConflictBankCode { get; set; }
        public long? LinkCode { get; set; }

    }
    public class ManualBankTurnoverViewModel: ManualBankTurnoverModel
    {
        public DateTime? TrackingDate { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
    public class ArticleBankTurnoverModel : ManualBankTurnoverViewModel
    {
        public long DocumentCode { get; set; }
        public long Year { get; set; }
    }
}
