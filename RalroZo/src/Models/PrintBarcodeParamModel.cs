/*
 * Barcode entries for products to print, with optional price list and discount list codes.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class PrintBarcodeParamModel
    {
        public long?  PriceListCode { get; set; }
        public long?  DiscountListCode { get; set; }

        public List<PrintBarcodeModel>  Product { get; set; }
    }
}
