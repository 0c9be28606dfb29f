/*
 * Logout request with an IsExit flag, false by default, and an optional Token string.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class LogoutParamModel
    {
        public bool IsExit { get; set; }
        public string? Token { get; set; }
    }
}
