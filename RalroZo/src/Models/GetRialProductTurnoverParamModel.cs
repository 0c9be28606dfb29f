/*
 * Turnover filter with a required RialState flag and optional product group, product and
 * control-state criteria.
 */
namespace RalroZo.Models
{
    public class GetRialProductTurnoverParamModel : FilterParamModel
    {
        public bool RialState { get; set; }
        public long? ProductGroupCode { get; set; }
        public long? ProductCode { get; set; }
        public bool? ControlState { get; set; }
    }

}
