/*
 * PersonnelParamModel carries a person's details keyed by CorrespondenceCode, with dates kept as
 * local-date strings and optional codes as nullable ints. PersonnelModel inherits all of these
 * members and adds its own.
 */
namespace RalroZo.Models
{
    public class PersonnelParamModel
    {
        public long CorrespondenceCode { get; set; }
        public string FatherName { get; set; }
        public string PassRegPlace { get; set; }
        public string PassNo { get; set; }
        public string MarriedState { get; set; }
        public string BirthPlace { get; set; }
        public string InsureNo { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// GenderCode, EmployeeStateCode and BankCode are int?, so each can be null, and null stays
        /// distinct from code 0.
        /// </summary>
        public int? GenderCode { get; set; }
        public string PersonnelNumber { get; set; }
        /// <summary>
        /// RegDateLocal and StartDateLocal are plain strings, so this class checks no date format.
        /// </summary>
        public string RegDateLocal { get; set; }
        public int? EmployeeStateCode { get; set; }
        public string StartDateLocal { get; set; }
        public string AccountNo { get; set; }
        public int? BankCode { get; set; }
        public string EquivalentCode { get; set; }
    }

    /// <summary>
    /// Personnel row of a list: the saved details plus the person's identity and contact fields.
    /// </summary>
    public class PersonnelModel : PersonnelParamModel
    {
        public string FullName { get; set; }
        public string NationalCode { get; set; }
        public string BirthDateLocal { get; set; }
        public string MobileNo { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// A long with the same name as the members in ContractTypeModel and LogModel.
        /// </summary>
        public long __RC { get; set; }
    }
}
