/*
 * Adds an optional numeric Code beside the string Id inherited from StrIdParamModel.
 */
namespace RalroZo.Models
{
    public  class CodeIdParamModel: StrIdParamModel
    {
        public long? Code { get; set; }
    }
}
