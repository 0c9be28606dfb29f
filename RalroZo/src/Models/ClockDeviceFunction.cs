namespace RalroZo.Models
{
    /// <summary>
    /// Time clock figures for one person, each split into day, hour and minute parts.
    /// </summary>
    public class ClockDeviceFunction
    {
        //کد پرسنل
        public long PersonnelCode { get; set; }
        //کارهای هم ارز
        public long EquivalentCode { get; set; }
        //اضافه کار روز
        public long ExtWorkDD { get; set; }
        //اضافه کار ساعت
        public long ExtWorkHH { get; set; }
        //اضافه کار دقیقه
        public long ExtWorkMM { get; set; }
        //مرخصی روز
        public long LeaveDD { get; set; }
        //مرخصی ساعت
        public long LeaveHH { get; set; }
        //مرخصی دقیقه
        public long LeaveMM { get; set; }
        //تاخیر روز
        public long AbsenceDD { get; set; }
        //تاخیر ساعت
        public long AbsenceHH { get; set; }
        //تاخیر دقیقه
        public long AbsenceMM { get; set; }



    }
}
