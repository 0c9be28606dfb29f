/*
 * Parameter object holding one Path string.
 */
namespace RalroZo.Models
{
    public class PathParamModel
    {
        public string Path { get; set; }
    }
}
