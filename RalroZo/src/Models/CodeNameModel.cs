namespace RalroZo.Models
{
    /// <summary>
    /// A numeric code with its name, for fixed lists and simple lookup rows.
    /// </summary>
    public class CodeNameModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
    }
}
