using System;
using CaldaVan.ClientManager;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A mouse action on a live screen object; the server runs the object's actions.
    /// </summary>
    [Serializable]
    public class ObjectClickedMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ObjectClickedMessage()
            : base(eMessageType.mtObjectClicked)
        {
        }

        /// <summary>
        /// The screen object
        /// </summary>
        public uint ObjectID { get; set; }

        /// <summary>
        /// The mouse action
        /// </summary>
        public ClickType ClickType { get; set; }
    }
}
