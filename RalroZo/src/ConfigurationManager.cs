/*
 * Static shortcuts to StaticManager.ApplicationConfig. The getters yield null while it or its
 * Configuration is missing, but the setters dereference both directly, so they need them to exist.
 */
using ObvoMex.Models;
using RalroZo.Models;
using RalroZo.Utils;

namespace RalroZo
{
    /// <summary>
    /// تنظیمات برنامه از config.json (StaticManager.ApplicationConfig)
    /// </summary>
    public static class ConfigurationManager
    {
        public static ConfigurationModel<ConfigModel> Config
        {
            get => StaticManager.ApplicationConfig?.Configuration;
            set => StaticManager.ApplicationConfig.Configuration = value;
        }

        public static ConfigModel AppSettings
        {
            get => Config?.AppSettings;
            set => Config.AppSettings = value;
        }
    }
}
