/*
 * Wraps a single group name string.
 */
namespace RalroZo.Models
{
    public class GroupNameParamModel
    {
        public string GroupName { get; set; }
    }
}
