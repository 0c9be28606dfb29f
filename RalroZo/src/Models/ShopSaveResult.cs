/*
 * Outcome of a shop save: the saved code and number, the year, a message, the factor and paid
 * amounts, and the print choice with its report id.
 */
namespace RalroZo.Models
{
    public class ShopSaveResult
    {
        public long Code { get; set; }
        public long FactorNumber { get; set; }
        public long CurrentYear { get; set; }
        public string Message { get; set; }
        public bool PrintAfterSave { get; set; }
        public decimal FactorPrice { get; set; }
        public decimal PaidPrice { get; set; }
        public string DefaultReportId { get; set; }
    }
}
