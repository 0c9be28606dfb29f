namespace RalroZo.Models
{
    /// <summary>
    /// Tafsil sent on save. CodeArz and MainId are nullable: a missing currency means the base
    /// currency.
    /// </summary>
    public class TafsilModel2
    {
        public long Id { get; set; }
        public long Code { get; set; }
        public string Name { get; set; }
        public long? CodeArz { get; set; }
        public long? MainId { get; set; }
    }
}
