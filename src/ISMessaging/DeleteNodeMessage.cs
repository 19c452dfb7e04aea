using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to delete a node and its children.
    /// </summary>
    [Serializable]
    public class DeleteNodeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DeleteNodeMessage()
            : base(eMessageType.mtDeleteNode)
        {
        }

        /// <summary>
        /// The node to delete
        /// </summary>
        public uint NodeID { get; set; }
    }
}
