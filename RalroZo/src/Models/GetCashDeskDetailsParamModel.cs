/*
 * Filter for one user's cash desk details between two string dates.
 */
namespace RalroZo.Models
{
    public class GetCashDeskDetailsParamModel:FilterParamModel
    {
        public long UserCode { get; set; }
        
        public string  FromDate { get; set; } 
        public string  ToDate { get; set; } 
    }
}
