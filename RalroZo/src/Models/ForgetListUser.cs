/*
 * One account entry for a forget-password list: session, lock serial, user code, name, password,
 * mobile and Introducer strings plus an IsSelected flag. ChangeForgetPasswordParamModel carries
 * one.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc;
using Utils;

namespace RalroZo.Models
{
    public class ForgetListUser
    {
        public string? SessionId { get; set; }
        public string? LockSerial { get; set; }
        public string? UserCode { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? Mobile { get; set; }
        public bool IsSelected { get; set; }
        public string? Introducer { get; set; }
    }
}
