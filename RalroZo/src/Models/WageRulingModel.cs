using RalroZo.Utils;

namespace RalroZo.Models
{
    /// <summary>
    /// A ruling as read back, with names and personal details added for display.
    /// </summary>
    public class WageRulingModel : WageRulingParamModel
    {
      
        public string ContractTypeName { get; set; }
        public string WorkshopName { get; set; }
        public string CostCenterName { get; set; }
        public string PersonnelName { get; set; }
        public string PersonnelNumber { get; set; }
        //کد ملی
        public string NationalCode { get; set; }
        //تاریخ تولد
        public string BirthDate { get; set; }
        //محل تولد
        public string BirthPlace { get; set; }
        //نام پدر
        public string FatherName { get; set; }
        //شماره شناسنامه
        public string PassNo { get; set; }
        //محل صدور شناسنامه
        public string PassRegPlace { get; set; }
        //جنسیت
        public string Gender { get; set; }
        //کد حکم
        public long RulingCode { get; set; }

        //تاریخ ثبت
        public string RegDateLocal { get; set; }
        //وضعیت تایید
        public bool IsConfirm { get; set; }
        //تحصیلات
        public string EducationName { get; set; }
        //شغل وزارت کار
        public string JobName { get; set; }
        //سمت پستی
        public string PositionName { get; set; }
        //نوع حقوق
        public string WageTypeName { get; set; }
    }
}
