/*
 * Store code and string date for querying negative store inventory.
 */
namespace RalroZo.Models
{
    public class  GetNegativeStoreInventoryParamModel
    {
        public long StoreCode { get; set; }
        public string Date { get; set; }
    }
}
