namespace RalroZo.Models
{
    /// <summary>
    /// Moain row of a list or tree; Name carries the Kol name before a '/'. ChildCount counts the
    /// linked tafsil groups, ChildCountP the project and ChildCountM the cost center groups.
    /// </summary>
    public class MoainLiteModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public int ChildCount { get; set; }
        public int ChildCountP { get; set; }
        public int ChildCountM { get; set; }
        public long __RC { get; set; }
    }
}
