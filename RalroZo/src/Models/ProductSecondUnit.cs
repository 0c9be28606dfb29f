/*
 * Names an alternate unit by code and name, with a decimal Ratio. No conversion happens here.
 */
namespace RalroZo.Models
{
    public class ProductSecondUnit
    {
        public string NameUnit { get; set; }
        public long CodeUnit { get; set; }
        public decimal Ratio { get; set; }
    }
}
