namespace RalroZo.Models
{
    /// <summary>
    /// Paged filter over revenue entries of one workshop, revenue type, year and month.
    /// </summary>
    public class FilterParamModelRevenue : FilterParamModel
    {
        public long WorkshopCode { get; set; }
        public long TypeCode { get; set; }
        public long Year { get; set; }
        public long Month { get; set; }
    }
}
