/*
 * Holds general application settings with defaults, nested password and upload policies, and an
 * app-specific settings object of type T.
 */
namespace ObvoMex.Models
{
    public class ConfigurationModel<T> where T : new()
    {
        public string Environment { get; set; } = "Development";
        public bool IsHttps { get; set; }
        public bool IsMultiLanguage { get; set; }
        public bool IsNewBootstrapVersion { get; set; }
        public string ApiAddress { get; set; } = "https://api.company.example";
        public string PortalAddress { get; set; } = "http://ecare.company.example";
        public int CodeSmsService { get; set; } = 2;
        public CaptchaType CaptchaType { get; set; }
        public PasswordPolicyModel PasswordPolicy { get; set; } = new PasswordPolicyModel();
        public UploadFilePolicyModel UploadFilePolicy { get; set; } = new UploadFilePolicyModel();
        /// <summary>
        /// The new() constraint on T is what allows this default instance, so AppSettings starts
        /// non-null without the caller supplying one.
        /// </summary>
        public T AppSettings { get; set; } = new T();
    }
}
