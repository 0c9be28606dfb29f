namespace RalroZo.Models
{
    /// <summary>
    /// jsTree node loaded level by level; lowercase names keep the JSON names the tree script
    /// reads. children tells the tree whether the node can be opened, hasChild whether it has
    /// rows under it.
    /// </summary>
    public class JsTreeNode
    {
        public string id { get; set; }
        public string text { get; set; }
        public string code { get; set; }
        public string codeParent { get; set; }
        public string textParent { get; set; }
        public string icon { get; set; }
        public int depth { get; set; }
        /// <summary>
        /// Tafsil level of the node; null on nodes that are not tied to a level.
        /// </summary>
        public int? level { get; set; }
        public bool children { get; set; }
        public bool hasChild { get; set; }
        public int currencyTypeCode { get; set; }
        public string currencyTypeName { get; set; }
    }
}
