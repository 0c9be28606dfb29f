namespace RalroZo.Models
{
    /// <summary>
    /// One worker's row of the insurance disk (DSKWOR file), for one slip of the summary form.
    /// </summary>
    public class Dskwor
    {
        /// <summary>
        /// کد کارگاه
        /// </summary>
        public string DSW_ID { get; set; }
        /// <summary>
        /// سال عملکرد
        /// </summary>
        public int DSW_YY { get; set; }
        /// <summary>
        /// ماه عملکرد
        /// </summary>
        public int DSW_MM { get; set; }
        /// <summary>
        /// شماره لیست
        /// </summary>
        public string DSW_LISTNO { get; set; }
        /// <summary>
        /// شماره بیمه
        /// </summary>
        public string DSW_ID1 { get; set; }
        /// <summary>
        /// نام
        /// </summary>
        public string DSW_FNAME { get; set; }
        /// <summary>
        /// نام خانوادگی
        /// </summary>
        public string DSW_LNAME { get; set; }
        /// <summary>
        /// نام پدر
        /// </summary>
        public string DSW_DNAME { get; set; }
        /// <summary>
        /// شماره شناسنامه
        /// </summary>
        public string DSW_IDNO { get; set; }
        /// <summary>
        /// محل صدور
        /// </summary>
        public string DSW_IDPLC { get; set; }
        /// <summary>
        /// تاریخ تولد
        /// </summary>
        public string DSW_BDATE { get; set; }
        /// <summary>
        /// جنسیت
        /// </summary>
        public string DSW_SEX { get; set; }
        /// <summary>
        /// ملیت
        /// </summary>
        public string DSW_NAT { get; set; }
        /// <summary>
        /// شرح شغل
        /// </summary>
        public string DSW_OCP { get; set; }
        /// <summary>
        /// کد شغل
        /// </summary>
        public string DSW_JOB { get; set; }
        /// <summary>
        /// تعداد روزهای کارکرد
        /// </summary>
        public int DSW_DD { get; set; }
        /// <summary>
        /// دستمزد روزانه
        /// </summary>
        public long DSW_ROOZ { get; set; }
        /// <summary>
        /// جمع دستمزد و مزایای ماهانه مشمول
        /// </summary>
        public long DSW_MASH { get; set; }
        /// <summary>
        /// کد ملی
        /// </summary>
        public string PER_NATCOD { get; set; }
    }
}
