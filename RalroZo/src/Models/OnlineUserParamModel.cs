/*
 * Selects an online user by SessionId, LockSerial and UserCode; serverIndex stays null unless it
 * is supplied.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class OnlineUserParamModel
    {
        public string? SessionId { get; set; }
        public string? LockSerial { get; set; }
        public long UserCode { get; set; }
        public int? serverIndex { get; set; }
    }
}
