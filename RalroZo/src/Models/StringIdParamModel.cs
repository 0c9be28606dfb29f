/*
 * Parameter object with one string Id.
 */
namespace RalroZo.Models
{
    public class StringIdParamModel
    {
        public string Id { get; set; }
    }
}
