using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An access-control panel: an RTU with access entries and, unless time zones are global,
    /// time zones of its own.
    /// </summary>
    [Serializable]
    public class ISAccessPanelRTU : ISRTU
    {
        /// <summary>
        /// ID of the node under which the panel's access entries are kept.
        /// </summary>
        public uint AccessEntryParentID { get; set; }

        /// <summary>
        /// The node under which the panel's access entries are kept, or null.
        /// </summary>
        public ISObject AccessEntryParent
        {
            get { return this.ResolveNode<ISObject>(this.AccessEntryParentID); }
            set { this.AccessEntryParentID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// ID of the folder of the panel's own time zones; 0 = none.
        /// </summary>
        public uint RTUTimeZonesID { get; set; }

        /// <summary>
        /// The folder of the panel's own time zones, or null.
        /// </summary>
        public ISObject RTUTimeZones
        {
            get { return this.ResolveNode<ISObject>(this.RTUTimeZonesID); }
            set { this.RTUTimeZonesID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// The panel's own time zones, or null when it has no time zone folder.
        /// </summary>
        public IEnumerable<ISObject> GetTimeZones()
        {
            return this.RTUTimeZones;
        }
    }
}
