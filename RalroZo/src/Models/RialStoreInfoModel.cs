namespace RalroZo.Models
{
    /// <summary>
    /// Four counts of groups for the rial income statement page, split by rial state and by
    /// confirmation state.
    /// </summary>
    public class RialStoreInfoModel
    {    
        //گروه علدار
        public int RialCount { get; set; }
        //گروه بدون رال
        public int NoRialCount { get; set; }
        //گروه تایید شده
        public int ConfirmCount { get; set; }
        //گرو هتایید نشده
        public int NoConfirmCount { get; set; }

    }
}
