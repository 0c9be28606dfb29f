/*
 * Holds the current, new and confirmation password strings plus a Server that defaults to null; no
 * checks run here.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class ChangeUserPasswordParamModel
    {
        public string? CurrentPassword { get; set; }
        public string? NewPassword { get; set; }
        public string? ConfirmNewPassword { get; set; }
        public string? Server { get; set; } = null;
    }
}
