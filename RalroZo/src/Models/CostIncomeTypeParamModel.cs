/*
 * Carries a single IsReceive flag, sent when asking for cost and income types.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class CostIncomeTypeParamModel
    {
        public bool IsReceive { get; set; }
    }
}
