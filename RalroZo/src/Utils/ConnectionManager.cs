using System.Data.SqlClient;
using System.Linq;
using ObvoMex.Models;
using Utils;

namespace RalroZo.Utils
{
    /// <summary>
    /// اتصال به پایگاه داده از بخش های اتصال (ConnectionSections) فایل config.json
    /// </summary>
    public static class ConnectionManager
    {
        /// <param name="mainSection">true: the selected (or first) section, whoever is signed in; else the signed-in user's section</param>
        /// <param name="srcsDatabase">true: the section's Srcs database instead of its Database</param>
        /// <param name="serverIndex">the section at this index of ConnectionSections</param>
        /// <param name="lockSerial">the company's serial that the caller works for; the section gives its database</param>
        public static SqlConnection GetConnection(bool? mainSection = null, bool srcsDatabase = false, int? serverIndex = null, string lockSerial = null)
        {
            var sections = StaticManager.ApplicationConfig?.ConnectionSections;
            ConnectionSectionModel section = null;
            if (serverIndex != null && sections != null && serverIndex >= 0 && serverIndex < sections.Count)
                section = sections[serverIndex.Value];
            else if (mainSection != true)
                section = ConstManager.LoginInfo?.ConnectionSection;
            section ??= sections?.FirstOrDefault(x => x.Selected) ?? sections?.FirstOrDefault() ?? new ConnectionSectionModel();

            var builder = new SqlConnectionStringBuilder
            {
                DataSource = section.Server.ToStringEmpty() + (section.Port.IsNotEmpty() ? "," + section.Port : ""),
                InitialCatalog = (srcsDatabase ? section.Srcs : section.Database).ToStringEmpty(),
                UserID = section.User.ToStringEmpty(),
                Password = section.Password.ToStringEmpty(),
                Encrypt = false
            };
            return new SqlConnection(builder.ConnectionString);
        }

        public static SqlConnection GetConnection(int? serverIndex, string lockSerial = null)
        {
            return GetConnection(null, false, serverIndex, lockSerial);
        }
    }
}
