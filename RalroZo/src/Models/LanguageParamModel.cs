/*
 * Wraps one nullable Language string as a request parameter.
 */
namespace RalroZo.Models
{
    public class LanguageParamModel
    {
        public string? Language { get; set; }
    }
}
