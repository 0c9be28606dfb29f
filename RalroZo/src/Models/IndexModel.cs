/*
 * Values for an index view: menu text, the expiry day count and date as strings, the company name
 * and image text, and an int online user count.
 */
using Microsoft.AspNetCore.Http;

namespace RalroZo.Models
{
    public class IndexModel
    {
        public string Menu { get; set; }
        public string ExpireDayCount { get; set; }
        public string ExpireDate { get; set; }
        public string CompanyName { get; set; }
        public string CompanyImage64 { get; set; }
        public int OnlineUserCount { get; set; }
    }
}
