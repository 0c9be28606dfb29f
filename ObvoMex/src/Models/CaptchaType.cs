namespace ObvoMex.Models
{
    /// <summary>
    /// Characters the captcha text is made of; Number, the default, gives digits only.
    /// </summary>
    public enum CaptchaType
    {
        Number,
        Character,
        Both
    }
}
