/*
 * Holds two strings, Name and FullName, with no link between them.
 */
namespace RalroZo.Models
{
    public class FullNameParamModel
    {
        public string Name { get; set; }
        public string FullName { get; set; }
    }
}
