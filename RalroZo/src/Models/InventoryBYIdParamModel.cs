/*
 * Product id, store code and state serial for an inventory lookup.
 */
namespace RalroZo.Models
{
    public class InventoryByIdParamModel
    {
        public string ProductId { get; set; }
        public long StoreCode { get; set; }
        public long StateSerial { get; set; }

    }

}
