namespace RalroZo.Models
{
    /// <summary>
    /// Code and name row of a check list; Checked tells whether the row is ticked.
    /// </summary>
    public class CheckedModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public bool Checked { get; set; }
    }
}
