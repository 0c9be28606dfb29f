/*
 * Product lookup by inherited Id or Code, with an optional GetImage flag.
 */
namespace RalroZo.Models
{
    public class GetProductParamModel: CodeIdParamModel
    {
        public bool? GetImage { get; set; }

 
    }
}
