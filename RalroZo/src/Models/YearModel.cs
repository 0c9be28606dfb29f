/*
 * Year request and result shapes that carry each end date twice, as a Persian-named string and as
 * a DateTime?; YearModel adds IsCurrent, and nothing here keeps the two forms of a date in
 * agreement.
 */
using System;

namespace RalroZo.Models
{
    public class YearParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string FromDatePersian { get; set; }
        public string ToDatePersian { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        public bool Active { get; set; }
    }

    public class YearModel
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
