/*
 * One configuration entry as nullable Param, Value and Tozihat strings.
 */
using Utils;

namespace RalroZo.Models
{
    public class ConfigParamModel
    {
        public string? Param { get; set; }
        public string? Value { get; set; }
        public string? Tozihat { get; set; }
    }
}
