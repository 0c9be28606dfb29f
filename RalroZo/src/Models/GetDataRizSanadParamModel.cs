/*
 * Carries a long Code and an integer TypePayment for one request.
 */
namespace RalroZo.Models
{
    public class  GetDataRizSanadParamModel
    {
        public long Code { get; set; }
        public int TypePayment { get; set; }
    }
}
