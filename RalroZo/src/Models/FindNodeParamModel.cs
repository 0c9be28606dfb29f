namespace RalroZo.Models
{
    /// <summary>
    /// Tree search request: the text to find and where the previous search stopped; a null
    /// OldFilter starts from the top.
    /// </summary>
    public class FindNodeParamModel
    {
        public string Text { get; set; }
        public FilterJsTreeNode OldFilter { get; set; }
    }
}
