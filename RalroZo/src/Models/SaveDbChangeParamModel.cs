/*
 * Carries a change Code, a DoneCounter and an IsDone flag.
 */
namespace RalroZo.Models
{
    public class SaveDbChangeParamModel
    {
        public long Code { get; set; }
        public long DoneCounter { get; set; }
        public bool IsDone { get; set; }
    }
}
