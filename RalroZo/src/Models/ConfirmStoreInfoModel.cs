namespace RalroZo.Models
{
    /// <summary>
    /// Document counts for the stock confirmation page, plus the two date ranges the counts were
    /// taken over.
    /// </summary>
    public class ConfirmStoreInfoModel
    {    
        // تعداد کل اسناد
        public long AllDocumentCount { get; set; }
        //تعداد اسناد کنترل شده
        public long ControledDocumentCount { get; set; }
        //تعداد اسناد باطل شده
        public long InvalidDocumentCount { get; set; }
        //تعداد اسناد کنترل نشده
        public long NoControledDocumentCount { get; set; }

        /// <summary>
        /// Dates here are local-calendar strings, kept as text rather than DateTime.
        /// </summary>
        public string FromDateLocal { get; set; }
        public string ToDateLocal { get; set; }
        /// <summary>
        /// A second range, for the date the documents were controlled rather than issued.
        /// </summary>
        public string ControledFromDateLocal { get; set; }
        public string ControledToDateLocal { get; set; }
    }
}
