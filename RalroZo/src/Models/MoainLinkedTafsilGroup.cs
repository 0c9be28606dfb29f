namespace RalroZo.Models
{
    /// <summary>
    /// Tafsil group as seen from one Moain: HasLink tells whether it is linked to that Moain,
    /// SanadCount how many voucher lines of the Moain use it, ChildCount how many tafsils it has.
    /// </summary>
    public class MoainLinkedTafsilGroup : TafsiliGroupModel
    {
        public long SanadCount { get; set; }
        public int ChildCount { get; set; }
        public bool HasLink { get; set; }
    }
}
