/*
 * ObjModel pairs an object's name and type with raw bytes. DbGeneralChangeResultModel keeps two
 * lists of them, drop errors and create errors, each starting empty so items can be added at once.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class ObjModel
    {
        public string ObjName { get; set; }
        public string ObjType { get; set; }
        public byte[] ObjData { get; set; }
    }

    public class DbGeneralChangeResultModel
    {
        public List<ObjModel> DropErrorList { get; set; } = new List<ObjModel>();
        public List<ObjModel> CreateErrorList { get; set; } = new List<ObjModel>();
    }
}
