using System.Collections.Specialized;
using System.Configuration;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The client's settings from the program's configuration file (appSettings)
    /// </summary>
    public class ClientSettings
    {
        /// <summary>
        /// Server host used when "ServerHost" is not set
        /// </summary>
        public const string DefaultHost = "127.0.0.1";

        /// <summary>
        /// Server port used when "ServerPort" is not set or not a valid port
        /// </summary>
        public const int DefaultPort = 8740;

        /// <summary>
        /// Reads the settings; a missing or unreadable value takes its default
        /// </summary>
        public ClientSettings()
        {
            NameValueCollection settings = ConfigurationManager.AppSettings;

            string host = settings["ServerHost"];
            this.Host = string.IsNullOrWhiteSpace(host) ? DefaultHost : host.Trim();

            int port;
            this.Port = int.TryParse(settings["ServerPort"], out port) && port > 0 && port <= 65535 ? port : DefaultPort;

            bool allowExit;
            this.AllowExit = bool.TryParse(settings["AllowExit"], out allowExit) ? allowExit : true;
        }

        /// <summary>
        /// Host name or address of the server
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// TCP port of the server
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Whether the program may be closed while nobody is logged on
        /// </summary>
        public bool AllowExit { get; set; }
    }
}
