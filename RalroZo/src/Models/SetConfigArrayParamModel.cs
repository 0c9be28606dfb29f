/*
 * Holds a ConfigList of ConfigParamModel entries to save; extDb defaults to false.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class SetConfigArrayParamModel
    {
        public List<ConfigParamModel>? ConfigList { get; set; }
        public bool extDb { get; set; } = false;
    }
}
