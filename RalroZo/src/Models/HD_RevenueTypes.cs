/*
 * Revenue type definition made of a code, names, several string fields and many boolean switches
 * that nothing here keeps consistent with one another.
 */
namespace RalroZo.Models
{
    public class HD_RevenueTypes
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string LatinName { get; set; }
        public string CodeMoain { get; set; }
        public string State { get; set; }
        public string Priority { get; set; }
        public bool HasExtWork { get; set; }
        public bool HasInsur { get; set; }
        public bool HasTax { get; set; }
        public bool HasMonthRate { get; set; }
        public string Description { get; set; }
        public bool HasImpactOfDays { get; set; }
        public bool IsBasePercentage { get; set; }
        public bool HasNewYearReward { get; set; }
        public bool IsInReciptPrint { get; set; }
        public bool IsAmount { get; set; }
        /// <summary>
        /// IsDec is the only nullable switch, so null is a third state alongside true and false.
        /// </summary>
        public bool? IsDec { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// IsMinute, IsHour and IsDay sit alongside HD_Revenue's MinuteQty, HourQty and DayQty;
        /// nothing here makes them mutually exclusive.
        /// </summary>
        public bool IsMinute { get; set; }
        public bool IsHour { get; set; }
        public bool IsDay { get; set; }
        public string MoainName { get; set; }
    }
}
