namespace RalroZo.Models
{
    /// <summary>
    /// Grid request: the grid's filter text, its sort expression and the page asked for.
    /// </summary>
    public class FilterParamModel
    {
        public string Filter { get; set; }
        public string Sort { get; set; }
        public int PageNo { get; set; }
    }
}
