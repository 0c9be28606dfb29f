/*
 * Two data types describe a Pos open/close period. PosOpenClose holds the period's start and
 * finish in several string forms, its balances, and many sums and counts. PosOpenCloseInfo wraps
 * one PosOpenClose together with its own codes and string-typed dates. Neither type computes
 * anything, so totals such as SumFrosh or Ekhtelaf are only as consistent as the code that fills
 * them.
 */
namespace RalroZo.Models
{
    public class PosOpenClose
    {
        public long Code { get; set; }
        /// <summary>
        /// Start and finish each appear as three strings (date, Persian date, time) with no
        /// DateTime, so comparing periods needs parsing first.
        /// </summary>
        public string StartDate { get; set; }
        public string StartDatePersian { get; set; }
        public string TimeStartDate { get; set; }
        public string FinishDate { get; set; }
        public string FinishDatePersian { get; set; }
        public string TimeFinishDate { get; set; }
        public decimal StartBalance { get; set; }
        public bool IsClosed { get; set; }
        public string UserName { get; set; }
        public decimal SumDebit { get; set; }
        public decimal NaghdFrosh { get; set; }
        public decimal ChequFrosh { get; set; }
        public decimal VarizFrosh { get; set; }
        public decimal BedBs { get; set; }
        public int CountNaghdFrosh { get; set; }
        public int CountVarizFrosh { get; set; }
        public int CountChequFrosh { get; set; }
        public int BedBsCount { get; set; }
        public string NameState { get; set; }
        public string NameAnbar { get; set; }
        public decimal MoredeEntezar { get; set; }
        public decimal ShomareshShode { get; set; }
        public decimal Ekhtelaf { get; set; }
        /// <summary>
        /// allPaymentList is a single string, not a collection.
        /// </summary>
        public string allPaymentList { get; set; }
        public decimal MablaghIn { get; set; }
        public decimal MablaghOut { get; set; }
        public string Description { get; set; }
        public int CountRetFrosh { get; set; }
        public int CountFrosh { get; set; }
        
        public int SumRetFrosh { get; set; }
        public decimal SumFrosh { get; set; }
        public decimal Naghd_Inclose { get; set; }
        public string NameSandogh { get; set; }
        public bool CanReturn { get; set; }
        /// <summary>
        /// Both document codes are nullable, so null means no linked document was set.
        /// </summary>
        public long? AccDocumentCode { get; set; }
        public long? RetAccDocumentCode { get; set; }
        public long __RC { get; set; }
    }

    public class PosOpenCloseInfo
    {
        /// <summary>
        /// Here Code is nullable and StartBalance is a string, unlike the decimal StartBalance
        /// inside the wrapped PosOpenClose. This type does not keep the two in step.
        /// </summary>
        public PosOpenClose PosOpenClose { get; set; }
        public long? Code { get; set; }
        public string StartDate { get; set; }
        public string StartDateLocal { get; set; }
        public string FinishDate { get; set; }
        public string StartBalance { get; set; }
        public string CodeSaleCenter { get; set; }
        public long CodeAnbar { get; set; }
        public long CodeSanadSale { get; set; }
        public long CodeSanadSaleRet { get; set; }
    }
}
