/*
 * Asks for config values by NameList; extDb defaults to false.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class GetConfigArrayParamModel
    {
        public List<string>? NameList { get; set; }
        public bool extDb { get; set; } = false;
    }
}
