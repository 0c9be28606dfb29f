/*
 * PaymentPartParamModel holds a total amount, a first date, a count, a duration with its type, an
 * optional rounding amount and a remain type. PaymentPartDetailModel holds a single amount with
 * tracking date, tracking code and debit type.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class PaymentPartParamModel
    {
        public decimal TotalAmount { get; set; }
        public string FirstPartDate { get; set; }

        public int PartDuration { get; set; }

        public EnumManager.PaymentPartDurationType DurationType { get; set; }
        
        public int PartCount { get; set; }
        /// <summary>
        /// Nullable, so rounding can be left unset.
        /// </summary>
        public decimal? RoundAmount { get; set; }
        public EnumManager.PaymentPartRemainType RemainType { get; set; }
    }

    public class PaymentPartDetailModel
    {
        public string TrackingDateLocal { get; set; }
        public string TrackingCode { get; set; }
        public decimal Amount { get; set; }
        public EnumManager.DebitType DebitType { get; set; }
        public System.DateTime? TrackingDate { get; set; }
    }
}
