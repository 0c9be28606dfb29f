/*
 * Defines the filter for looking up wage receipts (a year-month, workshop, ruling and receipt
 * type) and the receipt row returned. That row holds one person's pay components, deductions,
 * insurance and tax amounts, day counts, and the moain and tafsil codes for insurance, personnel,
 * workshop and cost center.
 */
namespace RalroZo.Models
{
    public class WageReceiptParamModel
    {
        /// <summary>
        /// An int here, while WageReceiptModel.YearMonth is a string, so the two are not directly
        /// assignable.
        /// </summary>
        public int YearMonth { get; set; }
        public long WorkshopCode { get; set; }
        public long RulingCode { get; set; }
        public int ReceiptTypeCode { get; set; }
    }

    public class WageReceiptModel
    {
        public long Code { get; set; }
        public string PersonnelName { get; set; }
        public long PersonnelCode { get; set; }
        public long CostCenterCode { get; set; }
        public string CostCenterName { get; set; }
        public long WorkshopCode { get; set; }
        public string WorkshopName { get; set; }
        /// <summary>
        /// TotalAmount is its own field, and nothing in this class derives it from the component
        /// fields below.
        /// </summary>
        public long TotalAmount { get; set; }
        /// <summary>
        /// Amounts are long, so they hold whole values with no fractional part.
        /// </summary>
        public long BaseAmount { get; set; }
        public long BaseYearsAmount { get; set; }
        public long ChildrensAmount { get; set; }
        public long CouponAmount { get; set; }
        public long HousingAmount { get; set; }
        public long TransferAmount { get; set; }
        public long BadWeatherAmount { get; set; }
        public long BadWorkConditionAmount { get; set; }
        public long WorkPlaceExtAmount { get; set; }
        public long ExtWorkAmount { get; set; }
        public long AbsorbAmount { get; set; }
        public long AssistAmount { get; set; }
        public long DeductionsAmount { get; set; }
        public long AbsencePenaltyAmount { get; set; }
        public long InsureAmountWork { get; set; }
        public long InsureAmountPer { get; set; }
        public long InsureAssignedAmount { get; set; }
        /// <summary>
        /// The extra slots run from 1 to 8 and then 11 and 12; there is no 9 or 10 in this class.
        /// </summary>
        public long EtcExtAmount1 { get; set; }
        public long EtcExtAmount2 { get; set; }
        public long EtcExtAmount3 { get; set; }
        public long EtcExtAmount4 { get; set; }
        public long EtcExtAmount5 { get; set; }
        public long EtcExtAmount6 { get; set; }
        public long EtcExtAmount7 { get; set; }
        public long EtcExtAmount8 { get; set; }
        public long EtcExtAmount11 { get; set; }
        public long EtcExtAmount12 { get; set; }
        public long RewardAmount { get; set; }
        public long ShiftWorkAmount { get; set; }
        public long UnemploymentInsureAmount { get; set; }
        public string YearMonth { get; set; }
        public long TaxAssignedAmount { get; set; }
        public long TaxAmount { get; set; }
        public long DailyAmount { get; set; }
        public long HousingPayment { get; set; }
        public long MissionAmount { get; set; }
        /// <summary>
        /// QtySickLeave, AbsenceDays and QtyDayWork are int counts, unlike the long money fields.
        /// </summary>
        public int QtySickLeave { get; set; }
        /// <summary>
        /// RoundAmount sits beside LastMonthRoundAmount, so the current and previous rounding are
        /// kept as separate values.
        /// </summary>
        public long RoundAmount { get; set; }
        public long LastMonthRoundAmount { get; set; }
        public long CreditorAmount { get; set; }
        public long TripAmount { get; set; }
        public long LoanInstallment { get; set; }
        public int AbsenceDays { get; set; }
        public int QtyDayWork { get; set; }
        /// <summary>
        /// These codes are plain long values, so an unset one reads as 0 rather than null.
        /// </summary>
        public long InsureMoainCode { get; set; }
        public long InsureTafsilCode { get; set; }
        public long PersonnelTafsilCode { get; set; }
        public long WorkshopTafsilCode { get; set; }
        public long CostCenterTafsilCode { get; set; }
    }
}
