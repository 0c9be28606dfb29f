/*
 * Carries sourceSalMali, storeCode, date, time and state strings, and firstYearOpening. Its member
 * names are lowercase, unlike the other models.
 */
namespace RalroZo.Models
{
    public class OpeningClosingStoreDocumentParamModel
    {
        public long sourceSalMali { get; set; }
        public long storeCode { get; set; }
        public string date { get; set; }
        public string time { get; set; }
        public string state { get; set; }
        public bool firstYearOpening { get; set; }
    }

}
