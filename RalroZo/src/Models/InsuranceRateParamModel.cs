/*
 * Lookup parameters: a rate Code and an optional long ContractTypeCode.
 */
namespace RalroZo.Models
{
    public class InsuranceRateParamModel
    {
        public long Code { get; set; }
        public long? ContractTypeCode { get; set; }
    }
}
