/*
 * Serial number and store code for an inventory lookup.
 */
namespace RalroZo.Models
{
    public class InventoryBySerialParamModel
    {
        public string SerialNumber { get; set; }
        public long StoreCode { get; set; }
    }
}
