/*
 * Carries Lang, TimeZone and DateTime, all as nullable strings rather than parsed types.
 */
namespace RalroZo.Models
{
    public class TimeZoneParamModel
    {
        public string? Lang { get; set; }
        public string? TimeZone { get; set; }
        public string? DateTime { get; set; }
    }
}
