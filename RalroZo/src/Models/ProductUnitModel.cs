/*
 * Links a product code to a unit and its base unit, alongside a decimal ZaribTabdil.
 */
namespace RalroZo.Models
{
    public class ProductUnitModel
    {
        public decimal ZaribTabdil { get; set; }
        public long CodeBaseUnit { get; set; }
        public long CodeUnit { get; set; }
        public long CodeKala { get; set; }
    }
}
