/*
 * Insurance rate period from StartYearMonth to EndYearMonth, holding personnel, employer and
 * unemployment rates, caps, and exemption values.
 */
namespace RalroZo.Models
{
    public class InsuranceRateModel
    {
        public long Code { get; set; }
        public int StartYearMonth { get; set; }
        public int EndYearMonth { get; set; }
        public float QtyHour { get; set; }
        public float PersonelRate { get; set; }
        public float EmployerRate { get; set; }
        public float UnemploymentRate { get; set; }
        public int QtyChild { get; set; }
        /// <summary>
        /// The caps are decimal while the rates are float, so the amounts keep exact decimal
        /// precision and the rates do not.
        /// </summary>
        public decimal MaxInsurAmount { get; set; }
        public decimal MaxInsurRewardAmount { get; set; }
        /// <summary>
        /// PercentOfTotal, TabulatedTax and ContractTypeCode are nullable, so each can be left
        /// unset.
        /// </summary>
        public float? PercentOfTotal { get; set; }
        public bool? TabulatedTax { get; set; }
        public int? ContractTypeCode { get; set; }
        public bool PremiumTaxExemption { get; set; }
        public int ExemptionPart { get; set; }
        public int ExemptionTotal { get; set; }
        public string RegDate { get; set; }
        public string Description { get; set; }
    }
}
