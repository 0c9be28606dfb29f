/*
 * Workshop record with contact text, an insurance branch, nullable code/name pairs for AccDl, the
 * responsible person, and the insurance company's Moain and Tasfsil entries, plus a nullable
 * CityCode.
 */
namespace RalroZo.Models
{
    public class WorkShopModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string TelNo { get; set; }
        public string Address { get; set; }
        public string InsurBranch { get; set; }
        /// <summary>
        /// Each nullable code may be null while its paired name string is set; nothing here keeps
        /// the two in step.
        /// </summary>
        public long? AccDlCode { get; set; }
        public string AccDlName { get; set; }
        public long? ResponsibleCode { get; set; }
        public string ResponsibleName { get; set; }
        public long? InsureCompanyMoainCode { get; set; }
        public string InsureCompanyMoainName { get; set; }
        public long? InsureCompanyTasfsilCode { get; set; }
        public string InsureCompanyTasfsilName { get; set; }
        public int? CityCode { get; set; }
        public string Description { get; set; }
    }
}
