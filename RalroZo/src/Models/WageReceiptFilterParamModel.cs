namespace RalroZo.Models
{
    /// <summary>
    /// Paged filter over pay slips; each of cost center, workshop, year and month is optional and
    /// null puts no condition on it.
    /// </summary>
    public class WageReceiptFilterParamModel : FilterParamModel
    {
        public long? CostCenterCode { get; set; }
        public long? WorkshopCode { get; set; }
        public int? Year { get; set; }
        public int? Month { get; set; }
    }
}
