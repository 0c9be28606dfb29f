/*
 * Extends FilterParamModel with a required integer Year.
 */
namespace RalroZo.Models
{
    public class GetAllProductParamModel : FilterParamModel
    {
        public int Year { get; set; }
    }
}
