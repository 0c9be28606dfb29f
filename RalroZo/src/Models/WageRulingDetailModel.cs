/*
 * Holds ruling amounts: WageRulingAmount lists the pay component fields, which
 * WageRulingParamModel and then WageRulingModel inherit. WageRulingDetailModel adds a SumRuling
 * total on top of a full ruling.
 */
namespace RalroZo.Models
{

    /// <summary>
    /// SumRuling is a separate settable value, and no code here adds up the inherited amounts to
    /// fill it.
    /// </summary>
    public class WageRulingDetailModel : WageRulingModel
    {
        //مجموع حقوق
        public long SumRuling { get; set; }
    }

    public class WageRulingAmount
    {
        public long BaseAmount {get;set;}
        public long BaseYearsAmount {get;set;}
        public long ChildrensAmount {get;set;}
        public long CouponAmount {get;set;}
        public long HousingAmount {get;set;}
        public long TransferAmount {get;set;}
        public long BadWeatherAmount {get;set;}
        public long BadWorkConditionAmount {get;set;}
        public long WorkPlaceExtAmount {get;set;}
        public long AbsorbAmount {get;set;}
        /// <summary>
        /// Eight numbered extra amounts, matching EtcExtAmount1 to 8 in WageReceiptModel, which
        /// also has 11 and 12.
        /// </summary>
        public long EtcExtAmount1 {get;set;}
        public long EtcExtAmount2 {get;set;}
        public long EtcExtAmount3 {get;set;}
        public long EtcExtAmount4 {get;set;}
        public long EtcExtAmount5 {get;set;}
        public long EtcExtAmount6 {get;set;}
        public long EtcExtAmount7 {get;set;}
        public long EtcExtAmount8 {get;set;}



    }
}
