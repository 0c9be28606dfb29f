/*
 * Adds a required SaleSystemCode to the members of CodeParamModel.
 */
namespace RalroZo.Models
{
    public class  ReserveCodeParamModel: CodeParamModel
    {
        public long SaleSystemCode { get; set; }
    }
}
