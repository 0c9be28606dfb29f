/*
 * Holds an SMS Pattern string and an untyped object array of Parameter values.
 */
namespace RalroZo.Models
{
    public class SmsParamModel
    {
        public string? Pattern { get; set; }
        public object[]? Parameter { get; set; }
    }
}
