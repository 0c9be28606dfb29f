/*
 * Wraps one nullable LockSerial string as a request parameter.
 */
namespace RalroZo.Models
{
    public class LockSerialParamModel
    {
        public string? LockSerial { get; set; }
    }
}
