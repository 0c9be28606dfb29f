/*
 * Wraps one nullable SessionId string as a request parameter.
 */
namespace RalroZo.Models
{
    public class SessionIdParamModel
    {
        public string? SessionId { get; set; }
    }
}
