namespace RalroZo.Models
{
    /// <summary>
    /// Second chart level, under a Group.
    /// </summary>
    public class KolModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// State is a raw long, not an enum.
        /// </summary>
        public long State { get; set; }
        public long? FinancialStatementCode { get; set; }
    }
    public class KolViewModel : KolModel
    {
        public long ChildCount { get; set; }
    }
    /// <summary>
    /// Kol filled by MoainDto.SetChildAsync together with its group; the group starts non-null
    /// because it is written in place.
    /// </summary>
    public class KolDto : KolModel
    {
        public GroupModel Group { get; set; } = new GroupModel();
    }
}
