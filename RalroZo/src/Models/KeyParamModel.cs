/*
 * Wraps a single string Key for one request.
 */
namespace RalroZo.Models
{
    public class KeyParamModel
    {
        public string Key { get; set; }
    }
}
