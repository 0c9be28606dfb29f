/*
 * Request data holding one SystemName string; no member carries a validation attribute.
 */
using System.ComponentModel.DataAnnotations;
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class ConfigArrayBySystemParamModel
    {
        public string SystemName { get; set; }
    }
}
