/*
 * Revenue row linking a personnel code and a type code to a YearMonth, with minute, hour and day
 * quantities, an amount and a workshop code.
 */
namespace RalroZo.Models
{
    public class HD_Revenue
    {
        public long Code { get; set; }
        public long CodePersonel { get; set; }
        public string NamePersonel { get; set; }
        public long CodeType { get; set; }
        public string NameType { get; set; }
        public long YearMonth { get; set; }
        public long MinuteQty { get; set; }
        public long HourQty { get; set; }
        public long DayQty { get; set; }
        public long Amount { get; set; }
        public long CodeWorkShop { get; set; } 
        /// <summary>
        /// Read-only and always returns the same comma-separated text, which names this class's two
        /// name properties.
        /// </summary>
        public string CalculateColumns { get { return "NamePersonel,NameType"; } }
    }
}
