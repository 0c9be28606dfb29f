/*
 * Holds a Name, a long Qty and a string Code.
 */
namespace RalroZo.Models
{
    public class LockDetailModel
    {
        public string Name { get; set; }
        public long Qty { get; set; }
        public string Code { get; set; }
    }
}
