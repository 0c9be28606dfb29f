namespace RalroZo.Models
{
    /// <summary>
    /// The AppSettings section of config.json.
    /// </summary>
    public class ConfigModel
    {
        /// <summary>
        /// Comma-separated mobile numbers of the system admins.
        /// </summary>
        public string AdminSystem { get; set; }
        public bool IsCloud { get; set; }
        public bool IsDemo { get; set; }
        /// <summary>
        /// Minutes of no request after which a web session is removed; 0 or less keeps sessions.
        /// </summary>
        public int SessionIdExpireTime { get; set; }
        public string TalrozaUser { get; set; }
        public string TalrozaPassword { get; set; }
    }
}
