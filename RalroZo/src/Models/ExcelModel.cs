/*
 * Excel transfer shapes: an import carries a Key and a Base64 string, an export carries Json text
 * with Columns and Captions strings.
 */
namespace RalroZo.Models
{
    public class ImportExcelParamModel
    {
        public string Key { get; set; }
        public string Base64 { get; set; }
    }

    public class ExportExcelParamModel
    {
        public string Json { get; set; }
        public string Columns { get; set; }
        public string Captions { get; set; }
    }
}
