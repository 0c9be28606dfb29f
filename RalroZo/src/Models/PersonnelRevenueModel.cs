/*
 * Same fields as HD_Revenue, except that the personnel members are named PersonnelCode and
 * PersonnelName.
 */
namespace RalroZo.Models
{
    public class PersonnelRevenueModel
    {
        public long Code { get; set; }
        public long PersonnelCode { get; set; }
        public string PersonnelName { get; set; }
        public long CodeType { get; set; }
        public string NameType { get; set; }
        public long YearMonth { get; set; }
        public long MinuteQty { get; set; }
        public long HourQty { get; set; }
        public long DayQty { get; set; }
        public long Amount { get; set; }
        public long CodeWorkShop { get; set; } 
        /// <summary>
        /// Returns the same fixed text as HD_Revenue.CalculateColumns, so both classes report
        /// identical column names.
        /// </summary>
        public string CalculateColumns { get { return "NamePersonel,NameType"; } }
    }
}
