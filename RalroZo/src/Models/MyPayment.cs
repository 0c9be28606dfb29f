/*
 * Flat record of one payment, with its amount, bank and tracking details, balances and two forms
 * of the registration date. It has no logic.
 */
namespace RalroZo.Models
{
    public class MyPayment
    {
        public long Code { get; set; }
        public long CodeSanad { get; set; }
        public string NoePardakht { get; set; }
        public int CodeNoeePardakht { get; set; }
        public string NameBank { get; set; }
        public string CodeBank { get; set; }
        public string CodeV_Bank { get; set; }
        public string NameTarafH { get; set; }
        public string CodePeigiri { get; set; }
        public decimal Mablagh { get; set; }
        public string DatePeigiri { get; set; }
        public decimal StartBalance { get; set; }
        public int MoadelBa { get; set; }
        /// <summary>
        /// RegDateM is nullable, so a missing date stays null. RegDateLocal is a separate string
        /// and is not derived from RegDateM here.
        /// </summary>
        public System.DateTime? RegDateM { get; set; }
        public string RegDateLocal { get; set; }
        public decimal FactorAmount { get; set; }
        public decimal DebitAmount { get; set; }
    }
}
