using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// A tax rate header valid over a span of year-months.
    /// </summary>
    public class TaxRateModel
    {
        public long Code { get; set; }
        public string RegDate { get; set; }
        public int StartYearMonth { get; set; }
        public int EndYearMonth { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A tax rate with its details, saved together.
    /// </summary>
    public class TaxRateParamModel
    {
        /// <summary>
        /// Optional main code; null when not given.
        /// </summary>
        public int? CodeMain { get; set; }
        public TaxRateModel TaxRate { get; set; }
        public List<TaxRateDetail> TaxRateDetails { get; set; }
    }

    /// <summary>
    /// One bracket of a tax rate: the rate applied to amounts from FromAmount to ToAmount. The
    /// values are written into the insert text, and an empty one is written as null.
    /// </summary>
    public class TaxRateDetail
    {
        public long Code { get; set; }
        public long? FromAmount { get; set; }
        public long? ToAmount { get; set; }
        public decimal? Rate { get; set; }
        public long CodeTaxRate { get; set; }
    }
}
