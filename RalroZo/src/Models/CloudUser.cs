/*
 * Flat record of string fields plus an IsExpiredDate flag; it only carries values and computes
 * nothing.
 */
namespace RalroZo.Models
{
    public class CloudUser
    {
        public string LockSerial { get; set; }
        public string NameTarafH { get; set; }
        public string EtebarAz { get; set; }
        public string EtebarTa { get; set; }
        public bool IsExpiredDate { get; set; }
        public string CompanyName { get; set; }
    }
}
