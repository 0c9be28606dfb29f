/*
 * Pairs a RoundValue string with a RoundStatus flag and leaves parsing the value to callers.
 */
namespace RalroZo.Models
{
    public class RoundModel
    {
        public string RoundValue { get; set; }
        public bool RoundStatus { get; set; }
    }
}
