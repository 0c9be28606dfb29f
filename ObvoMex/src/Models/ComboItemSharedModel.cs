/*
 * Pairs a code with a display name, plus a numeric __Rc value.
 */
namespace ObvoMex.Models
{
    public class ComboItemSharedModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public long __Rc { get; set; }
    }
}
