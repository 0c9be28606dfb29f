/*
 * GroupModel holds a group's code, name and state, and GroupViewModel adds a child count.
 */
namespace RalroZo.Models
{
    public class GroupModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long State { get; set; }
    }
    public class GroupViewModel : GroupModel
    {
        public long ChildCount { get; set; }
    }
}
