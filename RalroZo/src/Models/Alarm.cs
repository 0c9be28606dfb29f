/*
 * Two plain data classes: AlarmModel carries an alarm's display and state values, and
 * ChangeStateAlarmParamModel names an alarm by Code with a new IsPinned value.
 */
namespace RalroZo.Models
{
    public class AlarmModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string DateSarResid { get; set; }
        public string Code_Chek { get; set; }
        /// <summary>
        /// Mablagh and the dates are strings, so amounts arrive unparsed.
        /// </summary>
        public string Mablagh { get; set; }
        public string ChkNo { get; set; }
        public string Date_Sodor { get; set; }
        public bool IsDaryaft { get; set; }
        public string Color { get; set; }
        public bool IsPinned { get; set; }
        public bool IsSaw { get; set; }
        public int AlarmType { get; set; }
        public string KeyValues { get; set; }
    }

    public class ChangeStateAlarmParamModel
    {
        public long Code { get; set; }
        public bool IsPinned { get; set; }
    }
}
