/*
 * One flat turnover row with no logic. It combines document header fields, party, product, store
 * and document-type fields, and base-currency amounts. Field names keep prefixes such as FC_, TH_,
 * KA_, RZ_, AN_ and FT_ exactly as they stand, with mixed case like FC_ and Fc_ or Rz_ and RZ_.
 * Any mapping that matches names by exact case must therefore use each spelling as written.
 */
namespace RalroZo.Models
{
    public class SaleTurnoverModel
    {
        public int UnitDecimalCount { get; set; }
        /// <summary>
        /// code is lowercase unlike every other field, so a case-sensitive mapping must spell it
        /// this way.
        /// </summary>
        public long code { get; set; }
        public string DateSanadF { get; set; }
        public long FC_ID { get; set; }
        public long FC_Code { get; set; }
        public string FC_CodeUser { get; set; }
        public long FC_Code_Tarafh { get; set; }
        public long FC_Code_Tarafh2 { get; set; }
        /// <summary>
        /// All the date and time fields are strings with no DateTime, so sorting or comparing by
        /// date needs parsing first.
        /// </summary>
        public string FC_DateM { get; set; }
        public string FC_DateF { get; set; }
        public string FC_Date_Reg { get; set; }
        public string FC_Date_Edit { get; set; }
        public long FC_State { get; set; }
        public string FC_Tozihat { get; set; }
        public long Fc_SalMali { get; set; }
        public decimal Fc_MablaghAvarez { get; set; }
        public decimal MablaghMaliat { get; set; }
        public string FC_AddressTahvilKala { get; set; }
        public string FC_AddressTahvilFactor { get; set; }
        public string FC_KarParDaz { get; set; }
        public long FC_BazarYab { get; set; }
        /// <summary>
        /// FC_MablagBazarYab and FC_Takhfif are long, while the amounts further down are decimal,
        /// so these two hold whole values only.
        /// </summary>
        public long FC_MablagBazarYab { get; set; }
        public long FC_Takhfif { get; set; }
        public string FC_Picture { get; set; }
        public bool FC_Gatee { get; set; }
        public string FC_InsertTime { get; set; }
        public string Fc_EditTime { get; set; }
        public long FC_CodeUserInsert { get; set; }
        public long FC_CodeUserUpdate { get; set; }
        public long FC_CodeUserGhatie { get; set; }
        public long Fc_IsSanadUpdated { get; set; }
        public long CodeHsSanad { get; set; }
        public string Fc_CustomerDesc { get; set; }
        public long TH_NoeeTarafH { get; set; }
        public bool TH_IsHaghighi { get; set; }
        public long TH_Moain_No { get; set; }
        public string KA_Name { get; set; }
        public string Ka_Name_unit_base { get; set; }
        public string TH_FullNameFamil { get; set; }
        /// <summary>
        /// The four quantity fields are strings, unlike the decimal amounts below them.
        /// </summary>
        public string RZ_Qty_In { get; set; }
        public string RZ_Qty_Out { get; set; }
        public string QtyOut { get; set; }
        public string QtyIn { get; set; }
        /// <summary>
        /// These base-currency amounts are independent decimals, and nothing here relates
        /// KhalesSanad_Arzbase to the others.
        /// </summary>
        public decimal Rz_SumMablagh_Arzbase { get; set; }
        public decimal Arzeshafzodeh_ArzBase { get; set; }
        public decimal Rz_Takhfif_Riz_ArzBase { get; set; }
        public decimal KhalesSanad_Arzbase { get; set; }
        public string AN_Name { get; set; }
        public string FT_Name { get; set; }
        public long TH_Hesab_No { get; set; }
        public string TH_Name { get; set; }
        public string TH_Famil { get; set; }
        public string TH_Fname { get; set; }
        public string TH_Address { get; set; }
        public string TH_TelPhone { get; set; }
        public long TH_Takhfif { get; set; }
        public string Fc_NameBazaryab { get; set; }
        public long FT_NoeeGardesh { get; set; }
        public long FT_StateMojodi { get; set; }
        public string FT_Tozihat { get; set; }
        public long FT_CodeMoadel { get; set; }
        public string KA_Unit { get; set; }
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
