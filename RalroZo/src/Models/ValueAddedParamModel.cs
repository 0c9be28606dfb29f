/*
 * Wraps one ValueAddedModel as a single request body.
 */
namespace RalroZo.Models
{
    public class ValueAddedParamModel
    {
        public ValueAddedModel ValueAdded { get; set; }
    }
}
