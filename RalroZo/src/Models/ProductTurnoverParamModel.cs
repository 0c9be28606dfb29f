/*
 * Turnover filter with string dates, a required product group code, and optional HaveDocument and
 * AccDocumnetCode criteria.
 */
namespace RalroZo.Models
{
    public class ProductTurnoverParamModel: FilterParamModel
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public long ProductGroupCode { get; set; }
        public bool? HaveDocument { get; set; }
        public long? AccDocumnetCode { get; set; }
    }
}
