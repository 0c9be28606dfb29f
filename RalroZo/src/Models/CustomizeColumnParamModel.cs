/*
 * Column settings for one grid on one page; Columns, Captions, Widths, Commas and Images are each
 * a single string rather than a list, and Restore is a separate bool.
 */
namespace RalroZo.Models
{
    public class CustomizeColumnParamModel
    {
        public string PageAddress { get; set; }
        public string GridName { get; set; }
        public string Columns { get; set; }
        public string Captions { get; set; }
        public string Widths { get; set; }
        public string Commas { get; set; }
        public string Images { get; set; }
        public bool Restore { get; set; }

    }
}
