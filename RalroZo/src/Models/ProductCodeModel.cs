/*
 * Pairs a product code with an optional part code.
 */
namespace RalroZo.Models
{
    public class ProductCodeModel
    {
        public long ProductCode { get; set; }
        public long? PartCode { get; set; }
    }
}
