/*
 * Holds one barcode label template: its code and name, four page margins, label width and height,
 * and the codes of a standard and a paper type, all as whole numbers.
 */
namespace RalroZo.Models
{
    public class BarcodeTemplateModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long MarginTop { get; set; }
        public long MarginBottom { get; set; }
        public long MarginRight { get; set; }
        public long MarginLeft { get; set; }
        public long LabelWidth { get; set; }
        public long LabelHeight { get; set; }
        public long StandardCode { get; set; }
        public long PaperTypeCode { get; set; }
    }
}
