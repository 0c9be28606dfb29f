/*
 * Holds a contract type's int Code, Name and Description with five independent boolean flags;
 * ContractTypeModel inherits every member from it.
 */
namespace RalroZo.Models
{
    public class ContractTypeParamModel
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public bool HasPersonelInsur { get; set; }
        public bool HasEmployerInsur { get; set; }
        public bool HasUnemploymentInsur { get; set; }
        public bool HasTaxRate { get; set; }
        public bool TaxPercentOfTotal { get; set; }
        public string Description { get; set; }
    }
}
