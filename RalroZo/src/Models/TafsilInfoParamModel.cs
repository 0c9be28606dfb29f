namespace RalroZo.Models
{
    /// <summary>
    /// Tafsil asked for by Id; with RateCurrencyDate the currency rate of that date comes too.
    /// </summary>
    public class TafsilInfoParamModel
    {
        public long TafsilId { get; set; }
        public string RateCurrencyDate { get; set; }
    }
}
