/*
 * Wraps a single long AccDocumentCode value for one request.
 */
namespace RalroZo.Models
{
    public class AccDocumentCodeParamModel
    {
        public long AccDocumentCode { get; set; }
    }
}
