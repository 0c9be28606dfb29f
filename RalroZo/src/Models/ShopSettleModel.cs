/*
 * One settlement entry for a shop sale. The numeric codes default to -1 and Mablagh to 0, so an
 * unset code reads as -1 rather than 0.
 */
using System;

namespace RalroZo.Models
{
    public class ShopSettleModel
    {
        public long Code { get; set; } = -1;
        /// <summary>
        /// Mablagh is a plain property over this field with no checks, so any decimal, negative
        /// included, is stored as given.
        /// </summary>
        private decimal mablagh = 0;
        public decimal Mablagh { get { return mablagh; } set { mablagh = value; } }
        public long CodeSanad { get; set; } = -1;
        public long SalMali { get; set; } = -1;
        public int CodePayment { get; set; } = -1;
        public string ChequeBankName { get; set; }
        public long CodeBankPos { get; set; } = -1;
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        /// <summary>
        /// TrackingDateEn is the nullable DateTime beside the TrackingDate string, and nothing here
        /// keeps the two in step.
        /// </summary>
        public DateTime? TrackingDateEn { get; set; }
        public string Summery { get; set; }
        public string PaymentName { get; set; }
        public DateTime? RegdateM { get; set; }
        public string BankName { get; set; }
        /// <summary>
        /// CustomerCode and TrsOperationType have no initializer, so they start at 0, not -1 like
        /// the codes above.
        /// </summary>
        public long CustomerCode { get; set; }
        public int TrsOperationType { get; set; }
    }
}
