/*
 * Store code, long opening price and description for opening a cash desk.
 */
namespace RalroZo.Models
{
    public class OpenCashDeskParamModel
    {
        public long StoreCode { get; set; }
        public long Price { get; set; }
        public string Description { get; set; }
    }
}
