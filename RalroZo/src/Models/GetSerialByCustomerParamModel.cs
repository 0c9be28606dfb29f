/*
 * Customer and document type codes for a serial lookup by customer.
 */
namespace RalroZo.Models
{
    public class GetSerialByCustomerParamModel
    {
        public long CustomerCode { get; set; }
        public long DocumentTypeCode { get; set; }
    }
}
