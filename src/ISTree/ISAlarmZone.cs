using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An alarm zone: a group of sensor points that alarm together.
    /// </summary>
    [Serializable]
    public class ISAlarmZone : ISObject
    {
        /// <summary>
        /// True when some sensor of the zone reports where along it the alarm is.
        /// </summary>
        public bool HasAlarmLocations { get; set; }
    }
}
