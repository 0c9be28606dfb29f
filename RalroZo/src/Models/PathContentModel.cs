/*
 * Entries of a path listing with a File flag and a Subdirectory string, and a request naming a
 * path and textParent, whose lower-case names match JsTreeNodeNoLazy.textParent.
 */
namespace RalroZo.Models
{
    public class PathContentModel     
    {
        public string Name { get; set; }
        public bool File { get; set; }
        public string Subdirectory { get; set; }
    }

    public class PathContentParamModel
    {
        public string path { get; set; }
        public string textParent { get; set; }
    }
}
