/*
 * Describes one document header row with codes, dates, exporter data, totals, state names,
 * finalization, year, attachment count and the __RowNo_ and __RC values.
 */
using System;

namespace RalroZo.Models
{
    public class DocumentHeaderViewModel
    {
        public long Code { get; set; }
        public long AtfCode { get; set; }
        public string Summary { get; set; }

        /// <summary>
        /// Type and state are plain longs here, whereas DocumentHeaderModel types the same names as
        /// enums.
        /// </summary>
        public long DocumentTypeCode { get; set; }
        public long DocumentStateCode { get; set; }
        /// <summary>
        /// DocumentDate and RegDate are nullable and sit beside separate Local strings; nothing
        /// here keeps each pair in step.
        /// </summary>
        public DateTime? DocumentDate { get; set; }
        public string DocumentDateLocal { get; set; }

        public long DailyCode { get; set; }
        /// <summary>
        /// SecondaryCode, ExporterBranchCode and ReferenceDocumentCode are nullable; the other
        /// codes are plain longs.
        /// </summary>
        public long? SecondaryCode { get; set; }
        public bool IsCertain { get; set; }

        public long AutoCode { get; set; }

        public string ExporterSystemName { get; set; }

        public string ExporterUserName { get; set; }
        public long? ExporterBranchCode { get; set; }

        public long? ReferenceDocumentCode { get; set; }
        public string RegDateLocal { get; set; }
        public DateTime? RegDate { get; set; }

        public decimal SumDebit { get; set; }
        public decimal SumCredit { get; set; }

        public string DocumentTypeName { get; set; }
        public string DocumentStateName { get; set; }
        public bool IsFinalized { get; set; }
        public string FinalizedUserName { get; set; }

        public long Year { get; set; }

        public int CurrencyDecimalCount { get; set; }

        public int AttcCount { get; set; }

        public int __RowNo_ { get; set; }

        public long __RC { get; set; }

    }
}
