namespace RalroZo.Models
{
    /// <summary>
    /// Combo entry; IsActive tells whether the entry is ticked.
    /// </summary>
    public class ComboItem : CodeNameModel
    {
        public bool IsActive { get; set; }
    }
}
