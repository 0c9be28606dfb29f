/*
 * Holds a Moain code and name with nullable RemainedState and DeActiveYear, and the view model
 * adds linked tafsil group records.
 */
using System.Collections.Generic;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class MoainModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public AccRemainedState? RemainedState { get; set; }
        public long? DeActiveYear { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is never null unless set to null explicitly.
        /// </summary>
        public List<long> TafsilGroupCodeList { get; set; } = new List<long>();
    }
    public class MoainViewModel : MoainModel
    {
        public List<MoainLinkedTafsilGroup> TafsilGroupList { get; set; }
    }
}
