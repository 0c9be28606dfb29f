/*
 * A named period with nullable FromDate and ToDate and Active and IsCurrent flags. The
 * Persian-calendar text forms are separate strings, and nothing here keeps them in step with the
 * dates.
 */
using System;

namespace RalroZo.Models
{
   public class YearViewModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string FromDatePersian { get; set; }
        public string ToDatePersian { get; set; }
        public bool Active { get; set; }
        public bool IsCurrent { get; set; }
    }
}
