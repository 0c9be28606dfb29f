namespace RalroZo.Models
{
    /// <summary>
    /// Prices of one product in one unit, and of one part when CodePart is set, as saved to the
    /// price list; Price0 to Price6 are the price list's numbered slots.
    /// </summary>
    public class PriceParamModel
    {
        public long ProductCode { get; set; }
        public long UnitCode { get; set; }
        public long? CodePart { get; set; }
        public decimal Price0 { get; set; }
        public decimal Price1 { get; set; }
        public decimal Price2 { get; set; }
        public decimal Price3 { get; set; }
        public decimal Price4 { get; set; }
        public decimal Price5 { get; set; }
        public decimal Price6 { get; set; }
    }
}
