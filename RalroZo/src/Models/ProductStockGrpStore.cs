/*
 * One row of product stock for a single unit and store. Amount and PreInvoiceAmount are separate
 * decimals. ProductCode is a string here, unlike the long product codes in other models.
 */
namespace RalroZo.Models
{
    public class ProductStockGrpStore
    {
        public string ProductCode { get; set; }
        public string ProductId { get; set; }
        public long? CodePart { get; set; }
        public string UnitName { get; set; }
        public long UnitCode { get; set; }
        public decimal Amount { get; set; }
        public decimal PreInvoiceAmount { get; set; }
        public string StoreName { get; set; }
        public long StoreCode { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
