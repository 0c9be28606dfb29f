namespace RalroZo.Models
{
    /// <summary>
    /// Turnover of one Moain split by tafsil, project and cost center, with its chart path. The
    /// remained amount stands in DebitRemain or CreditRemain by its side; the other one is 0.
    /// </summary>
    public class TafsilTurnoverModel
    {
        public long? TafsilId { get; set; }
        public long? ProjectId { get; set; }
        public long? CostCenterId { get; set; }
        public long? TafsilCode { get; set; }
        public long? ProjectCode { get; set; }
        public long? CostCenterCode { get; set; }
        public string TafsilName { get; set; }
        public string ProjectName { get; set; }
        public string CostCenterName { get; set; }
        public long GroupCode { get; set; }
        public long KolCode { get; set; }
        public long MoainCode { get; set; }
        public string GroupName { get; set; }
        public string KolName { get; set; }
        public string MoainName { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public decimal DebitRemain { get; set; }
        public decimal CreditRemain { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
