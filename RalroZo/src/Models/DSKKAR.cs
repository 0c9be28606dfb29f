namespace RalroZo.Models
{
    /// <summary>
    /// Workshop header of the insurance disk (DSKKAR file). The summary of each field is shown to
    /// the user as its Persian label, read from the documentation file by the field's name.
    /// </summary>
    public class DSKKAR
    {
        /// <summary>
        /// کد کارگاه
        /// </summary>
        public string DSK_ID { get; set; }
        /// <summary>
        /// نام کارگاه
        /// </summary>
        public string DSK_NAME { get; set; }
        /// <summary>
        /// نام کارفرما
        /// </summary>
        public string DSK_FARM { get; set; }
        /// <summary>
        /// نشانی کارگاه
        /// </summary>
        public string DSK_ADRS { get; set; }
        /// <summary>
        /// نوع لیست
        /// </summary>
        public string DSK_KIND { get; set; }
        /// <summary>
        /// سال عملکرد
        /// </summary>
        public int DSK_YY { get; set; }
        /// <summary>
        /// ماه عملکرد
        /// </summary>
        public int DSK_MM { get; set; }
        /// <summary>
        /// شماره لیست
        /// </summary>
        public string DSK_LISTNO { get; set; }
        /// <summary>
        /// شرح لیست
        /// </summary>
        public string DSK_DISC { get; set; }
        /// <summary>
        /// تعداد کارکنان
        /// </summary>
        public int DSK_NUM { get; set; }
        /// <summary>
        /// مجموع روزهای کارکرد
        /// </summary>
        public int DSK_TDD { get; set; }
        /// <summary>
        /// مجموع دستمزد روزانه
        /// </summary>
        public long DSK_TROOZ { get; set; }
        /// <summary>
        /// مجموع دستمزد ماهانه
        /// </summary>
        public long DSK_TMAH { get; set; }
        /// <summary>
        /// مجموع حق بیمه سهم بیمه شده
        /// </summary>
        public long DSK_TBIME { get; set; }
        /// <summary>
        /// مجموع حق بیمه سهم کارفرما
        /// </summary>
        public long DSK_TKOSO { get; set; }
        /// <summary>
        /// مجموع حق بیمه بیکاری
        /// </summary>
        public long DSK_BIC { get; set; }
        /// <summary>
        /// نرخ حق بیمه
        /// </summary>
        public int DSK_RATE { get; set; }
        /// <summary>
        /// نرخ پورسانتاژ
        /// </summary>
        public int DSK_PRATE { get; set; }
        /// <summary>
        /// ردیف پیمان
        /// </summary>
        public string MON_PYM { get; set; }
    }
}
