/*
 * Closing data: treasury and shop cash desk codes, a long cash sum and a string finish date.
 */
namespace RalroZo.Models
{
    public class  ClosePosParamModel
    {
        public long TreasuryCashDeskCode { get; set; }
        public long ShopCashDeskCode { get; set; }
        public long CashSum { get; set; }
        public string FinishDate { get; set; }
    }
}
