/*
 * Parameter object with one MobileNo string.
 */
namespace RalroZo.Models
{
    public class MobileParamModel
    {
        public string MobileNo { get; set; }
    }
}
