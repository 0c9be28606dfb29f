namespace ObvoMex.Models
{
    /// <summary>
    /// Strength a password must have; Tools.CheckPasswordPolicy applies it.
    /// </summary>
    public enum PasswordPolicyType
    {
        Simple,
        Medium,
        High
    }
}
