/*
 * Price list combo filter that can be narrowed by product, product group, unit and part codes.
 */
namespace RalroZo.Models
{
    public class GetPriceListParamModel:FilterComboParamModel
    {
        public long? ProductCode { get; set; }
        public long? ProductGroupCode { get; set; }
        public long? UnitCode { get; set; }
        public long? PartCode { get; set; }
    }
}
