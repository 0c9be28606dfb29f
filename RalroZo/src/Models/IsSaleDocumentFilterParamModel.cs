/*
 * Extends FilterParamModel with one IsSaleDocument flag, which is false when omitted.
 */
namespace RalroZo.Models
{
    public class  IsSaleDocumentFilterParamModel: FilterParamModel
    {
        public bool IsSaleDocument { get; set; }
    }
}
