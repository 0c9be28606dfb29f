/*
 * Education entry pairing its own Code and Name with a TaxCode and TaxName.
 */
namespace RalroZo.Models
{
    public class EducationModel
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public int TaxCode { get; set; }
        public string TaxName { get; set; }
    }
}
