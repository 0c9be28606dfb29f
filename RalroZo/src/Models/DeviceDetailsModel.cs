using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    /// <summary>
    /// The kind of device a login came from.
    /// </summary>
    public class DeviceDetailsModel
    {
        public DeviceType DeviceType { get; set; }
    }
}
