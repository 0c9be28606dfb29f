/*
 * Carries a single string Id; CodeIdParamModel and, through it, GetProductParamModel build on it.
 */
namespace RalroZo.Models
{
    public  class StrIdParamModel
    {
        public string Id { get; set; }
    }
}
