namespace RalroZo.Models
{
    /// <summary>
    /// Tafsil with its currency's rate on a given date; CurrencyRate stays 0 when no date is asked.
    /// </summary>
    public class TafsilModel : HsTafsil
    {
        public decimal CurrencyRate { get; set; }
    }
}
