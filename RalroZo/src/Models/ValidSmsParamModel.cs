/*
 * Carries the int SmsCode to check; it defaults to 0.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class ValidSmsParamModel
    {
        public int SmsCode { get; set; }
    }
}
