/*
 * Required sale system code with an optional reserve code and customer description.
 */
namespace RalroZo.Models
{
    public class  SaleSystemCodeParamModel
    {
        public long SaleSystemCode { get; set; }
        public long? ReserveCode { get; set; }
        public string CustomerDesc  { get; set; }
    }
}
