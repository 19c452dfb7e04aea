using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// An alarm was added to or changed in the alarm list
    /// </summary>
    public class AlarmArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for an alarm
        /// </summary>
        public AlarmArgs(uint alarmID, AlarmData alarm, bool bringToFront)
        {
            this.AlarmID = alarmID;
            this.Alarm = alarm;
            this.BringToFront = bringToFront;
        }

        /// <summary>
        /// ID of the alarm (0 when the whole list changed)
        /// </summary>
        public uint AlarmID { get; set; }

        /// <summary>
        /// The alarm
        /// </summary>
        public AlarmData Alarm { get; set; }

        /// <summary>
        /// Whether the main window should come to the front
        /// </summary>
        public bool BringToFront { get; set; }
    }
}
