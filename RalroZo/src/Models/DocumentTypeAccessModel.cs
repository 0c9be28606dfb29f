namespace RalroZo.Models
{
    /// <summary>
    /// Document type parent with the access id (GhId) of its menu; IsSaleDocument marks the
    /// parents listed with the sale documents.
    /// </summary>
    public class DocumentTypeAccessModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string GhId { get; set; }
        public bool IsSaleDocument { get; set; }
    }
}
