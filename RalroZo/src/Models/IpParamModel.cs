/*
 * Parameter object holding one Ip string.
 */
namespace RalroZo.Models
{
    public class IpParamModel
    {
        public string Ip { get; set; }
    }
}
