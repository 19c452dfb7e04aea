using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to run one of a node's custom actions.
    /// </summary>
    [Serializable]
    public class CustomActionMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public CustomActionMessage()
            : base(eMessageType.mtCustomAction)
        {
        }

        /// <summary>
        /// The node
        /// </summary>
        public uint NodeID { get; set; }

        /// <summary>
        /// The action's name, as the node lists it
        /// </summary>
        public string ActionName { get; set; }
    }
}
