/*
 * Adds a local-date range and a UserCode to the inherited filter parameters.
 */
namespace RalroZo.Models
{
    public class LogParamModel : FilterParamModel
    {
        public string FromDateLocal { get; set; }
        public string ToDateLocal { get; set; }
        public long UserCode { get; set; }
    }
}
