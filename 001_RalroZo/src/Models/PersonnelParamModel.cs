namespace RalroZo.Models
{
    /// <summary>
    /// Personnel details sent on save.
    /// </summary>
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
        /// Optional codes are null when not chosen.
        /// </summary>
        public int? GenderCode { get; set; }
        public string PersonnelNumber { get; set; }
        /// <summary>
        /// Dates are local strings, not parsed values.
        /// </summary>
        public string RegDateLocal { get; set; }
        public int? EmployeeStateCode { get; set; }
        public string StartDateLocal { get; set; }
        public string AccountNo { get; set; }
        public int? BankCode { get; set; }
        public string EquivalentCode { get; set; }
    }
}
