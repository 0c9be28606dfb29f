/*
 * Root configuration object that pairs general settings, including an app-specific section of type
 * T, with a list of connection sections, both created non-null.
 */
using System.Collections.Generic;

namespace ObvoMex.Models
{
    public class ApplicationConfigModel<T> where T : new()
    {
        public ConfigurationModel<T> Configuration { get; set; } = new ConfigurationModel<T>();
        public List<ConnectionSectionModel> ConnectionSections { get; set; } = new List<ConnectionSectionModel>();
    }
}
