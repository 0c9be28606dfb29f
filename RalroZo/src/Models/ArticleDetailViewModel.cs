/*
 * Extends the article row with document-level fields such as document code, dates, summary,
 * exporter data, type and finalization flags, so one object carries both.
 */
using System;

namespace RalroZo.Models
{
    public class ArticleDetailViewModel : ArticleViewModel
    {
        public long DocumentCode { get; set; }
        public string DocumentDateLocal { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string DocumentSummary { get; set; }


        public long Year { get; set; }

        public string ExporterUserName { get; set; }

        public long AutoCode { get; set; }

        public long DailyCode { get; set; }

        public string ExporterSystemName { get; set; }

        public long ExporterBranchCode { get; set; }

        /// <summary>
        /// ReferenceDocumentCode is nullable, while the other codes here are plain longs that read
        /// 0 when unset.
        /// </summary>
        public long? ReferenceDocumentCode { get; set; }

        public long DocumentTypeCode { get; set; }
        public string DocumentTypeName { get; set; }

        public bool IsNote { get; set; }
        public bool IsCertain { get; set; }
        public bool IsFinalized { get; set; }
        public string FinalizedUserName { get; set; }
        public long AtfCode { get; set; }

    }
}
