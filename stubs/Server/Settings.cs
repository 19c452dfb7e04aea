// Plain stand-in for the real server (which commands panels and other machines and is not
// rebuilt): the settings of the stand-in.
using System;
using System.Collections.Generic;
using System.Configuration;

namespace CaldaVan.ServerStandIn
{
    /// <summary>
    /// The settings: Server.exe.config appSettings, each overridden by "--key value" on the command
    /// line.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The values by key (case-insensitive).
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads the config file, then the command line.
        /// </summary>
        public Settings(string[] args)
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                this.values[key] = ConfigurationManager.AppSettings[key];
            }

            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("--", StringComparison.Ordinal) || i + 1 >= args.Length)
                {
                    throw new ArgumentException("Arguments are \"--key value\" pairs; cannot read \"" + args[i] + "\".");
                }

                this.values[args[i].Substring(2)] = args[i + 1];
                i++;
            }
        }

        /// <summary>
        /// The TCP port.
        /// </summary>
        public int Port
        {
            get { return int.Parse(this.Get("Port", "8740")); }
        }

        /// <summary>
        /// The folder of project.bin, made absolute against the current folder.
        /// </summary>
        public string DataFolder
        {
            get { return System.IO.Path.GetFullPath(this.Get("DataFolder", "data")); }
        }

        /// <summary>
        /// The PostgreSQL connection string.
        /// </summary>
        public string ConnectionString
        {
            get { return this.Get("ConnectionString", "Host=127.0.0.1;Port=5433;Username=postgres;Database=caldavan"); }
        }

        /// <summary>
        /// The value of a key, or the default when it is not set.
        /// </summary>
        public string Get(string key, string defaultValue)
        {
            string value;
            return this.values.TryGetValue(key, out value) && value != null ? value : defaultValue;
        }

        /// <summary>
        /// The password of a user (key "UserPassword.name"), or null when the user has none.
        /// </summary>
        public string GetPassword(string userName)
        {
            return this.Get("UserPassword." + userName, null);
        }
    }
}
