/*
 * Sets password length bounds, defaulting to 1 through 20, plus a policy type.
 */
namespace ObvoMex.Models
{
    public class PasswordPolicyModel
    {
        public int MinLength { get; set; } = 1;
        public int MaxLength { get; set; } = 20;
        public PasswordPolicyType PolicyType { get; set; }
    }
}
