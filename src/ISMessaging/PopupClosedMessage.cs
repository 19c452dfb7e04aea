using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A popup screen was closed at the client.
    /// </summary>
    [Serializable]
    public class PopupClosedMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public PopupClosedMessage()
            : base(eMessageType.mtPopupClosed)
        {
        }

        /// <summary>
        /// The popup screen
        /// </summary>
        public uint PopupID { get; set; }
    }
}
