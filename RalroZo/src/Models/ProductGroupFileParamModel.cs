/*
 * Wraps a single ProductGroupFile string.
 */
namespace RalroZo.Models
{
    public  class ProductGroupFileParamModel
    {
        public string ProductGroupFile { get; set; }
    }
}
