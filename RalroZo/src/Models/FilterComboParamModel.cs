namespace RalroZo.Models
{
    /// <summary>
    /// Combo request: the grid filter plus the typed search text and the code already selected,
    /// so the selected row can be kept in the list.
    /// </summary>
    public class FilterComboParamModel : FilterParamModel
    {
        public string Search { get; set; }
        public string SelectedCode { get; set; }
    }
}
