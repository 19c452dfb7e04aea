using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Clears an alarm with the operator's comments.
    /// </summary>
    [Serializable]
    public class ClearAlarmMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ClearAlarmMessage()
            : base(eMessageType.mtClearAlarm)
        {
        }

        /// <summary>
        /// The alarm
        /// </summary>
        public uint AlarmID { get; set; }

        /// <summary>
        /// The operator's comments
        /// </summary>
        public string Comments { get; set; }
    }
}
