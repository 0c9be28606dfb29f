/*
 * Records a document lock: lock serial, user name, session id, object name and SanadCode as
 * nullable strings. EnteranceTime is not nullable and defaults to DateTime.MinValue.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class DocumentLockModel
    {
        public string? LockSerial { get; set; }
        public string? UserName { get; set; }
        public string? SessionId { get; set; }
        public string? ObjectName { get; set; }
        public string? SanadCode { get; set; }
        public DateTime EnteranceTime { get; set; }
    }
}
