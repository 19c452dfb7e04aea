using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Sent by a client before it closes its connection.
    /// </summary>
    [Serializable]
    public class DisconnectMessage : MessageBase
    {
        /// <summary>
        /// Creates a disconnect message.
        /// </summary>
        public DisconnectMessage()
            : base(eMessageType.mtDisconnect)
        {
        }
    }
}
