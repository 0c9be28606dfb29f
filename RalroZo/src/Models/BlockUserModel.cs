/*
 * Plain data holder pairing an Id and UserName with Date and Ip strings, with no behavior.
 */
namespace RalroZo.Models
{
    public class BlockUserModel
    {
        public long Id { get; set; }
        public string Date { get; set; }
        public string Ip { get; set; }
        public string UserName { get; set; }
    }
}
