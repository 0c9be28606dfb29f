/*
 * One online session: identifiers, user, company, database, lock serial, login time with a local
 * string form, duration, device and image folder path.
 */
using System;
using Utils;

namespace RalroZo.Models
{
    public class OnlineUserModel
    {
        public string? SessionId { get; set; }
        public string? UniqueId { get; set; }
        public string? UserName { get; set; }
        public long UserCode { get; set; }
        public string? CompanyName { get; set; }
        public string? DbName { get; set; }
        public string? LockSerial { get; set; }
        /// <summary>
        /// Set to the local clock at construction, so an unassigned value shows when the object was
        /// created.
        /// </summary>
        public DateTime LoginDateTime { get; set; } = DateTime.Now;
        public string? LoginDateTimeLocal { get; set; }
        public string? Duration { get; set; }
        public string? DeviceName { get; set; }
        public string? UserImageFolderPath { get; set; }
    }
}
