/*
 * Invitation data made of company and user mobiles, names, a password and a message; IsSignIn
 * starts true unless a caller sets it to false.
 */
namespace RalroZo.Models
{
    public class InviteToCloudModel
    {
        public string CompanyMobile { get; set; }
        public string CompanyName { get; set; }
        public string PassWord { get; set; }
        public string UserMobile { get; set; }
        public string TypeName { get; set; }
        public string Message { get; set; }
        public bool IsSignIn { get; set; } = true;
    }
}
