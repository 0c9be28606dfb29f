/*
 * Flat user record whose property names match LUsers columns read by User.SetChildAsync, such as
 * UserCode, Reg_DateM and FourceChangePass. It also has display extras: a local date string, the
 * counterparty name, role text and list, image fields and flags.
 */
using System;
using System.Collections.Generic;
using Utils;

namespace RalroZo.Models
{
    public class UserModel
    {
        public long UserCode { get; set; }
        public string? UserName { get; set; }
        public string? PassWord { get; set; }
        public DateTime? Reg_DateM { get; set; }
        public string? Reg_DateMLocal { get; set; }
        public string? Tozihat { get; set; }
        public bool IsAdminUser { get; set; }
        public bool IsActiveUser { get; set; }
        public string? UserTelNo { get; set; }
        public long? CodeTarafH { get; set; }
        public string? NameTarafH { get; set; }
        public string? UserEmail { get; set; }
        public string? UserMobile { get; set; }
        public bool FourceChangePass { get; set; }
        public string? userRoles { get; set; }
        public byte[]? PicThumb { get; set; }
        public string? FileImage { get; set; }
        public bool HasPicThumb { get; set; }
        /// <summary>
        /// UserRoleList starts as an empty list, so callers can add or enumerate roles without a
        /// null check unless someone assigns null.
        /// </summary>
        public List<CheckedModel> UserRoleList { get; set; } = new List<CheckedModel>();
        public bool IsRabetValtelix { get; set; }
        public long WebUserId { get; set; }
        public bool HasSign { get; set; }
    }
}
