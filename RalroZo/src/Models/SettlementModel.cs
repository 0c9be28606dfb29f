/*
 * A flat record of one settlement entry, keyed to a factor by Factor_No and Factor_Salmali. It
 * carries a Trs_Type with its TypeDesc, CodeSandog and CodeBank with their names, the decimal
 * Mablagh, and Code_Paygri with two date strings. It also holds cheque fields, a Currency decimal
 * and a run of long link codes. It holds data only, has no methods, and its member names keep
 * their mixed casing as they stand.
 */
using System.Data.SqlClient;
using Utils;

namespace RalroZo.Models
{
    public class SettlementModel
    {
        public long Factor_No { get; set; }
        public long Factor_Salmali { get; set; }
        public long Trs_Type { get; set; }
        public string TypeDesc { get; set; }
        public long CodeSandog { get; set; }
        public long CodeBank { get; set; }
        public string SandoghName { get; set; }
        public string BankName { get; set; }
        public decimal Mablagh { get; set; }
        public string Code_Paygri { get; set; }
        public string Date_Paygri { get; set; }
        public string Date_PaygriM { get; set; }
        public string Sumery { get; set; }
        public string TelCheck { get; set; }
        public string ChkTozihat { get; set; }
        public long CodeRiz { get; set; }
        public long CodeSanads { get; set; }
        public string ChkBank { get; set; }
        public long codelinkRiz { get; set; }
        public long CodeAtfSanad { get; set; }
        public long CODERIZKHARJCHEK { get; set; }
        public long CodeNoeAmaliyat { get; set; }
        public long Code_Dastachak { get; set; }
        public long CodeTh { get; set; }
        public long CodeHazinehDaramad { get; set; }
        public long CodeMoain { get; set; }
        public long Tf4 { get; set; }
        public long MHazineh { get; set; }
        public long Project { get; set; }
        public decimal Currency { get; set; }
    }
}
