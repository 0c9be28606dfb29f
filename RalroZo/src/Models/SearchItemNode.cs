namespace RalroZo.Models
{
    /// <summary>
    /// Where a tree search stopped on one level: the node id and whether that node was the last
    /// one of its level, so the next search moves past it.
    /// </summary>
    public class SearchItemNode
    {
        public long Id { get; set; }
        public bool EndSearch { get; set; }
    }
}
