/*
 * Names a table by TblName within the database named DbName.
 */
namespace RalroZo.Models
{
    public class TblModel
    {
        public string DbName { get; set; }
        public string TblName { get; set; }
    }
}
