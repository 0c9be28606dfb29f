/*
 * Describes one connection target and its customer-related settings; Srcs, User and Password start
 * with defaults, and the other strings start null.
 */
namespace ObvoMex.Models
{
    public class ConnectionSectionModel
    {
        public string Server { get; set; }
        public string Srcs { get; set; } = "Talroza_Srcs";
        public string Database { get; set; }
        public string User { get; set; } = "dbuser";
        public string Password { get; set; } = "YOUR_PASSWORD";
        public string CustomerName { get; set; }
        public string Port { get; set; }
        public string Domain { get; set; }
        public string LimitedSystems { get; set; }
        public string DefaultForms { get; set; }
        /// <summary>
        /// Selected and ServerIndex are plain values here: nothing in this model keeps a single
        /// section selected or ties the index to a list position.
        /// </summary>
        public bool Selected { get; set; }
        public int ServerIndex { get; set; }
        public string AutoUserName { get; set; }
        public string AutoPassword { get; set; }
        public string WebsiteAddress { get; set; }
        public string WebsiteName { get; set; }
        public string MongoDbLogAddress { get; set; }
    }
}
