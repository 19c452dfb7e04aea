using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Acknowledges an alarm with the operator's comments.
    /// </summary>
    [Serializable]
    public class AckAlarmMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AckAlarmMessage()
            : base(eMessageType.mtAckAlarm)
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
