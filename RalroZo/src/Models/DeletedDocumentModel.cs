/*
 * One deleted document: code, year and number, the document and delete dates as nullable DateTime
 * with Persian string forms beside them, then delete time, user name, service, KeyValues and __RC.
 */
using System;
using Utils;

namespace RalroZo.Models
{
    public class DeletedDocumentModel
    {
        public long Code { get; set; }
        public int Year { get; set; }
        public long DocumentNumber { get; set; }

        public DateTime? DoumentDate { get; set; }

        public string? DoumentDatePersian { get; set; }

        public DateTime? DeleteDate { get; set; }

        public string? DeleteDatePersian { get; set; }
        public string? DeleteTime { get; set; }
        public string? UserName { get; set; }
        public string? DeleteService { get; set; }
        public string? KeyValues { get; set; }
        public long __RC { get; set; }
    }
}
