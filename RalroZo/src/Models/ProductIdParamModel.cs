/*
 * Wraps a single string product id.
 */
namespace RalroZo.Models
{
    public class  ProductIdParamModel
    {
        public string ProductId { get; set; }
    }
}
