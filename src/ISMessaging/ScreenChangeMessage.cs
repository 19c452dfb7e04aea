using System;
using CaldaVan.ClientManager;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks a client to show another screen in its live view.
    /// </summary>
    [Serializable]
    public class ScreenChangeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ScreenChangeMessage()
            : base(eMessageType.mtScreenChange)
        {
        }

        /// <summary>
        /// The screen
        /// </summary>
        public uint ScreenID { get; set; }

        /// <summary>
        /// How the change came about
        /// </summary>
        public ChangeType ChangeType { get; set; }
    }
}
