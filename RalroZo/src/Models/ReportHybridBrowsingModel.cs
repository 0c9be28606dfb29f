namespace RalroZo.Models
{
    /// <summary>
    /// One account of the accounting browse report at the asked level, with its turnover and its
    /// remained amount by side, as in TafsilTurnoverModel.
    /// </summary>
    public class ReportHybridBrowsingModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public decimal DebitRemain { get; set; }
        public decimal CreditRemain { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
