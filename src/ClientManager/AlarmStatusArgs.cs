using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// An alarm was acknowledged or cleared
    /// </summary>
    public class AlarmStatusArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for an alarm's new status
        /// </summary>
        public AlarmStatusArgs(uint alarmID, bool acked, bool cleared)
        {
            this.AlarmID = alarmID;
            this.Acked = acked;
            this.Cleared = cleared;
        }

        /// <summary>
        /// ID of the alarm
        /// </summary>
        public uint AlarmID { get; set; }

        /// <summary>
        /// Whether the alarm is acknowledged
        /// </summary>
        public bool Acked { get; set; }

        /// <summary>
        /// Whether the alarm is cleared
        /// </summary>
        public bool Cleared { get; set; }
    }
}
