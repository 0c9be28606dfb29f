/*
 * Describes one grid column: its name, caption, width and type as strings, plus an IsComma flag.
 */
namespace RalroZo.Models
{
    public class GridViewDetailModel
    {
        public string ColumnName { get; set; }
        public string ColumnCaption { get; set; }
        public string ColumnWidth { get; set; }
        public bool IsComma { get; set; }
        public string ColumnType { get; set; }
    }
}
