namespace RalroZo.Models
{
    /// <summary>
    /// Result reported by a POS terminal. Every value, amount included, is kept as a string, so it
    /// must be parsed before any arithmetic.
    /// </summary>
    public class  PosResultModel
    {
        /// <summary>
        /// شماره حساب
        /// </summary>
        public string AccountNo { get; set; }
        
        /// <summary>
        /// نام سیستم تراکنش گزار
        /// </summary>
        public string PcID { get; set; }
        /// <summary>
        /// شماره کارت خریدار
        /// </summary>
        public string PAN { get; set; }
        /// <summary>
        /// کد پاسخ یا خطا
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// شرح پاسخ یا خطا
        /// </summary>
        public string ReturnText { get; set; }
        /// <summary>
        /// کد دستگاه پوز
        /// </summary>
        public string PosCode { get; set; }
        /// <summary>
        /// شماره پایانه پوز
        /// </summary>
        public string TerminalNo { get; set; }
        /// <summary>
        /// تاریخ تراکنش
        /// </summary>
        public string TransactionDate { get; set; }
        /// <summary>
        /// زمان تراکنش
        /// </summary>
        public string TransactionTime { get; set; }
        /// <summary>
        /// شماره پیگری دستگاه پوز
        /// </summary>
        public string SerialTransaction { get; set; }
        /// <summary>
        /// شماره پیگیری بانک
        /// </summary>
        public string TraceNumber { get; set; }
        /// <summary>
        /// مبلغ تراکنش
        /// </summary>
        public string TotalAmount { get; set; }
        /// <summary>
        /// شماره مادال ارسال شده جهت تطبیق نتایج نقل و انتقال ها
        /// </summary>
        public string ModalId { get; set; }
        /// <summary>
        /// These three fields carry no description; they travel with the result as strings.
        /// </summary>
        public string ConnectionId { get; set; }
        public string Approve { get; set; }
        public string PosType { get; set; }


    }
}
