using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// An alarm was acknowledged or cleared (by any client).
    /// </summary>
    [Serializable]
    public class AlarmStatusMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AlarmStatusMessage()
            : base(eMessageType.mtAlarmStatus)
        {
        }

        /// <summary>
        /// The alarm
        /// </summary>
        public uint AlarmID { get; set; }

        /// <summary>
        /// Whether the alarm is acknowledged
        /// </summary>
        public bool Acked { get; set; }

        /// <summary>
        /// Whether the alarm is cleared (it leaves the lists)
        /// </summary>
        public bool Cleared { get; set; }

        /// <summary>
        /// The operator's comments
        /// </summary>
        public string Comments { get; set; }
    }
}
