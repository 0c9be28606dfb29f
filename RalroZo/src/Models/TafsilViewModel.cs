namespace RalroZo.Models
{
    /// <summary>
    /// Tafsil row of a list. Listed by level, the row carries its Moain and levelA; listed by
    /// group, it carries its group and currency.
    /// </summary>
    public class TafsilViewModel
    {
        public long Code { get; set; }
        public long Id { get; set; }
        public string Name { get; set; }
        public long CodeArz { get; set; }
        public long CodeMoain { get; set; }
        public string NameMoain { get; set; }
        public int LevelA { get; set; }
        public long CodeGrp { get; set; }
        public string NameGrp { get; set; }
        public long CurrencyTypeCode { get; set; }
        public string CurrencyName { get; set; }
        public long __RC { get; set; }
    }
}
