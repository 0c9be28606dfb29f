/*
 * Carries three strings: Base64 content plus Columns and Captions text.
 */
namespace RalroZo.Models
{
    public class ImportXmlModel
    {
        public string Base64 { get; set; }
        public string Columns { get; set; }
        public string Captions { get; set; }
    }
}
