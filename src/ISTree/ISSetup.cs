using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// The system setup node.
    /// </summary>
    [Serializable]
    public class ISSetup : ISObject
    {
        /// <summary>
        /// True once the backup has been configured.
        /// </summary>
        public bool BackupSetupComplete { get; set; }

        /// <summary>
        /// True when time zones are global (under the project's time zone folder) rather than
        /// kept per access panel.
        /// </summary>
        public bool GlobalTimeZones { get; set; }
    }
}
