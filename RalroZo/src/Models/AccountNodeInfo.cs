namespace RalroZo.Models
{
    /// <summary>
    /// Details of one chart node for the info panel beside the tree; State, AmountState and
    /// IsActive are display texts, filled only for the levels they apply to.
    /// </summary>
    public class AccountNodeInfo
    {
        public long AccNo { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int Depth { get; set; }
        public string State { get; set; }
        public int StateId { get; set; }
        public string FinancialStatementName { get; set; }
        public string AmountState { get; set; }
        public string IsActive { get; set; }
    }
}
