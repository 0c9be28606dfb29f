/*
 * Wraps one factor serial; the pricing and return models build on it.
 */
namespace RalroZo.Models
{
    public class FactorSerialParamModel
    {
        public long FactorSerial { get; set; }
    }
}
