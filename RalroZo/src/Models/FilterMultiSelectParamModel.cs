namespace RalroZo.Models
{
    /// <summary>
    /// Grid request whose rows can be marked; SelectionCriteria carries the marked rows.
    /// </summary>
    public class FilterMultiSelectParamModel : FilterParamModel
    {
        public string SelectionCriteria { get; set; }
    }
}
