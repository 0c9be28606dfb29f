/*
 * A ticket summary whose members use lower-case names except LastResponseDate, which is a string.
 */
namespace RalroZo.Models
{
    public class TicketModel
    {
        public long id { get; set; }
        public string subject { get; set; }
        public long number { get; set; }
        public string LastResponseDate { get; set; }
    }
}
