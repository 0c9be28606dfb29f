namespace RalroZo.Models
{
    /// <summary>
    /// Product group tree node; adds the group's name, id and product count to the tree fields.
    /// </summary>
    public class JsTreeNodeProductGroup : JsTreeNode
    {
        public string Name { get; set; }
        public string GroupId { get; set; }
        public long ProductCount { get; set; }
    }
}
