using System;
using CaldaVan.ClientManager;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// An alarm was raised or changed; the clients put it in their alarm lists.
    /// </summary>
    [Serializable]
    public class AlarmChangeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AlarmChangeMessage()
            : base(eMessageType.mtAlarmChange)
        {
        }

        /// <summary>
        /// The alarm as it now is
        /// </summary>
        public AlarmData Alarm { get; set; }

        /// <summary>
        /// Whether the main window comes to the front
        /// </summary>
        public bool BringToFront { get; set; }
    }
}
