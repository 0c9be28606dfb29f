/*
 * One product with an optional part code, a barcode string and a BarcodeCount.
 */
namespace RalroZo.Models
{
    public class PrintBarcodeModel
    {
        public long ProductCode { get; set; }
        public long? PartCode { get; set; }
        public int BarcodeCount { get; set; }
        public string Barcode { get; set; }
    }
}
