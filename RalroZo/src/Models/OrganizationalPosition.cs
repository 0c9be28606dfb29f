/*
 * Holds an int Code and a Name.
 */
namespace RalroZo.Models
{
    public class OrganizationalPosition
    {
        public int Code { get; set; }
        public string Name { get; set; }
    }
}
