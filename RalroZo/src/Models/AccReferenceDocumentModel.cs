/*
 * Describes one reference document row with its dates, totals, type, state, confirmation flag and
 * the __RowNo_ and __RC values; it only holds data.
 */
using System;

namespace RalroZo.Models
{
    public class AccReferenceDocumentModel
    {
        public int DocumentCount { get; set; }
        public int DocumentCode { get; set; }
        public long Code { get; set; }
        public bool IsConfirm { get; set; }
        public string DocumentDateLocal { get; set; }
        /// <summary>
        /// DocumentDate is nullable and sits beside the DocumentDateLocal string; RegDate pairs
        /// with RegDateLocal the same way, and each form is set on its own.
        /// </summary>
        public DateTime? DocumentDate { get; set; }
        public string RegDateLocal { get; set; }
        public DateTime? RegDate { get; set; }
        public string Summary { get; set; }
        public string DocumentTypeName { get; set; }
        public long DocumentTypeCode { get; set; }
        public long DailyCode { get; set; }

        public decimal SumDebit { get; set; }
        public decimal SumCredit { get; set; }
        public string DocumentStateName { get; set; }

        public string ExporterSystemName { get; set; }

        public long Year { get; set; }

        public int CurrencyDecimalCount { get; set; }

        public int __RowNo_ { get; set; }

        public long __RC { get; set; }

    }
}
