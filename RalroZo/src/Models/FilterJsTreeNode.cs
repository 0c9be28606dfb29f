namespace RalroZo.Models
{
    /// <summary>
    /// Position of a tree search on its three levels. Each level starts as an empty node, so a new
    /// search reads Id 0 and EndSearch false without a null check.
    /// </summary>
    public class FilterJsTreeNode
    {
        public SearchItemNode Level1 { get; set; } = new SearchItemNode();
        public SearchItemNode Level2 { get; set; } = new SearchItemNode();
        public SearchItemNode Level3 { get; set; } = new SearchItemNode();
    }
}
