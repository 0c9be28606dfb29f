/*
 * Extends ContractTypeParamModel with two numeric columns, __RowNo_ and __RC.
 */
namespace RalroZo.Models
{
    public class ContractTypeModel : ContractTypeParamModel
    {
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
