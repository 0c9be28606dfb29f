/*
 * Carries a single long CodeRole value as a parameter object.
 */
namespace RalroZo.Models
{
    public class CodeRoleParamModel
    {
        public long CodeRole { get; set; }
    }
}
