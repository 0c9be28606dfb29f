/*
 * User, role and tree-node shapes. LUsers holds one user's account values and role list,
 * UserRoleModel is one row of that list, RoleModel holds a role with its detail rows, and
 * JsTreeNodeNoLazy nests a node's children in full. The two lists initialised here start empty, so
 * a freshly created object has them non-null.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class PasswordParamModel
    {
        public string Password { get; set; }
    }
    public class LUsers
    {
        public long UserCode { get; set; }
        public string UserName { get; set; }
        public string PassWord { get; set; }
        public string Reg_DateM { get; set; }
        public string Tozihat { get; set; }
        public bool IsAdminUser { get; set; }
        public bool IsActiveUser { get; set; }
        public string UserTelNo { get; set; }
        public long CodeTarafH { get; set; }
        public string UserEmail { get; set; }
        public string UserMobile { get; set; }
        public bool FourceChangePass { get; set; }
        /// <summary>
        /// userRoles is a single string, while UserRoleList further down holds the roles as
        /// objects; nothing here keeps the two in step.
        /// </summary>
        public string userRoles { get; set; }

        /// <summary>
        /// The picture may be held as PicThumb bytes or as the FileImage string.
        /// </summary>
        public byte[] PicThumb { get; set; }

        public string FileImage { get; set; }

        public bool IsRabetValtelix { get; set; }

        public long WebUserId { get; set; }

        /// <summary>
        /// IsCheched is a string, not a bool.
        /// </summary>
        public string IsCheched { get; set; }

        public long State { get; set; }

        public string SqlUserName { get; set; }

        public string SqlPassword { get; set; }

        public bool EncryptedPass { get; set; }

        public string MyShareMessage { get; set; }

        public bool Flag { get; set; }

        /// <summary>
        /// Starts as an empty list, so adding roles needs no null check on a new instance.
        /// </summary>
        public List<UserRoleModel> UserRoleList { get; set; } = new List<UserRoleModel>();
    }

    public class UserRoleModel
    {
        public long Code { get; set; }

        public string Name { get; set; }

        public bool HasAccess { get; set; }

    }


    public class RoleModel    
    {
        public long Code { get; set; }

        public string Name { get; set; }

        public string Summery { get; set; }

        public bool IsActive { get; set; }

        public long __RC { get; set; }

        /// <summary>
        /// Starts empty like LUsers.UserRoleList, so a new role can take detail rows at once.
        /// </summary>
        public List<UserRoleDetailModel> UserRoleDetails { get; set; } = new List<UserRoleDetailModel>();
    }

    /// <summary>
    /// Nodes nest: any node may hold its own children list to any depth, and all members are public
    /// fields rather than properties; children has no initializer and is null unless set.
    /// </summary>
    public class JsTreeNodeNoLazy
    {
        public string id;
        public string text; // node text
        /// <summary>
        /// depth is stored per node; this class does not compute it from the nesting.
        /// </summary>
        public int depth;
        public List<JsTreeNodeNoLazy> children;
        public string icon;
        public string textParent;
        public string code;
        public bool find;
        /// <summary>
        /// state and RowID are typed object, so any value, null included, can be stored and is
        /// serialized as whatever it holds.
        /// </summary>
        public object state;
        public object a_attr; // optional node attributes
        public object RowID;
    }
}
