/*
 * Carries a ForgetListUser entry, a new Password and a Server that defaults to null.
 */
namespace RalroZo.Models
{
    public class ChangeForgetPasswordParamModel
    {
        public ForgetListUser? User { get; set; } = null;
        public string? Password { get; set; }
        public string? Server { get; set; } = null;
    }
}
