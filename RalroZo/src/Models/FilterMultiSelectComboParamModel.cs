namespace RalroZo.Models
{
    /// <summary>
    /// Combo request whose rows can be marked; SelectionCriteria carries the marked rows.
    /// </summary>
    public class FilterMultiSelectComboParamModel : FilterComboParamModel
    {
        public string SelectionCriteria { get; set; }
    }
}
