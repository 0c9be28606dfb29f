namespace RalroZo.Models
{
    /// <summary>
    /// Code and name row of a paged list; __RC is the total row count returned with each row.
    /// </summary>
    public class CodeNameViewModel : CodeNameModel
    {
        public long __RC { get; set; }
    }
}
