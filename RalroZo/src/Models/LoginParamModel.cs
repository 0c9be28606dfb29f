/*
 * Login request: user name, password, device details, captcha answer with its CaptchaId, Info
 * text, language and Server, all nullable with no defaults.
 */
using System.ComponentModel.DataAnnotations;

namespace RalroZo.Models
{
    public class LoginParamModel
    {
        public string? UserName { get; set; }

        public string? Password { get; set; }

        public DeviceDetailsModel? RegistrationSystem { get; set; }
        public string? Captcha { get; set; }

        public string? CaptchaId { get; set; }
        public string? Info { get; set; }
        public string? Lang { get; set; }
        public string? Server { get; set; }
    }
}
