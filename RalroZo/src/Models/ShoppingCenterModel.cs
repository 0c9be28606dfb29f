/*
 * Defines shopping center data in three shapes: the editable parameters, a list row that adds
 * names for the tafsil, its group and the state, and a combo filter that narrows by an optional
 * state.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{ 
    public class ShoppingCenterParamModel
    {
        /// <summary>
        /// Starts at -1 when not supplied, not at 0.
        /// </summary>
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        public long TafsilCode { get; set; }
        //وضعیت فعال-غیر فال
        public EnumManager.ShoppingCenterState State { get; set; }
        public string Summery { get; set; }
    }

    public class ShoppingCenterModel : ShoppingCenterParamModel
    {
        //کد گروه تفصیلی مشتریان
        public long TafsilGroupCode { get; set; }
        public string TafsilGroupName { get; set; }
        public string TafsilName { get; set; }
        public string StateName { get; set; }
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
    /// <summary>
    /// State is nullable here, unlike in the parameter model, so a missing value stays null.
    /// </summary>
    public class ShoppingCenterFilterParamModel:FilterComboParamModel
    {
        //وضعیت فعال-غیر فال
        public EnumManager.ShoppingCenterState? State { get; set; }
    }
}
