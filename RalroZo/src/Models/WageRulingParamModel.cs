/*
 * Carries a wage ruling for saving or lookup. WageRulingDetailParamModel picks a ruling or person
 * by optional codes, and WageRulingParamModel extends WageRulingAmount, so one object holds both
 * the ruling's descriptive fields and all its pay amounts.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class WageRulingDetailParamModel
    {
        public long? WageRulingCode { get; set; }
        public long? PersonelCode { get; set; }
    }

    public class WageRulingParamModel : WageRulingAmount
    {
        /// <summary>
        /// Nullable, unlike RulingCode in WageRulingModel, which is a plain long.
        /// </summary>
        public long? Code { get; set; }
        public string RulingNo { get; set; }
        public string FieldOfStudy { get; set; }
        public long WorkshopCode { get; set; }
        public int EducationCode { get; set; }
        //وضعیت تاهل
        public EnumManager.MarriedState MarriedState { get; set; }
        //تعداد فرزندان
        public int QtyChildren { get; set; }
        //شغل وزارت رفاه
        public int JobCode { get; set; }
        /// <summary>
        /// ContractTypeCode and CostCenterCode are nullable while WorkshopCode and EducationCode
        /// are not, so only the first two can be left empty.
        /// </summary>
        public int? ContractTypeCode { get; set; }
        public long? CostCenterCode { get; set; }
        public string PositionCode { get; set; }
        public string Description { get; set; }
        public long PersonnelCode { get; set; }
        //FinishDateLocal
        public string FinishDateLocal { get; set; }
        //ActiveDateLocal
        public string ActiveDateLocal { get; set; }
        //نوع حقوق
        public long WageTypeCode { get; set; }

        
       
    }
}
