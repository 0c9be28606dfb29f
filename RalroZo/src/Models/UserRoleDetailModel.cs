/*
 * One role detail: a form name, an item name and an int TypeCode.
 */
using Utils;

namespace RalroZo.Models
{
    public class UserRoleDetailModel
    {
        public string? FormName { get; set; }
        public string? ItemName { get; set; }
        public int TypeCode { get; set; }
    }
}
