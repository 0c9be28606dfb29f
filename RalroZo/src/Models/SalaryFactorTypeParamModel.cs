/*
 * Filter parameters with an optional SalaryFactorType and IsAmount; null leaves either one unset.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class SalaryFactorTypeParamModel : FilterParamModel
    {
        public EnumManager.SalaryFactorType? SalaryFactorType { get; set; }
        public bool? IsAmount { get; set; }
    }
}
