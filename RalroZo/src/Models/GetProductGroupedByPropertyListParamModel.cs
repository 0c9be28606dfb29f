/*
 * Extends FilterParamModel with an optional product group code.
 */
namespace RalroZo.Models
{
    public class GetProductGroupedByPropertyListParamModel : FilterParamModel
    {
        public long? ProductGroupCode { get; set; }
    }
}
