using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to move a node under a new parent.
    /// </summary>
    [Serializable]
    public class MoveNodeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public MoveNodeMessage()
            : base(eMessageType.mtMoveNode)
        {
        }

        /// <summary>
        /// The node to move
        /// </summary>
        public uint NodeID { get; set; }

        /// <summary>
        /// Its new parent
        /// </summary>
        public uint NewParentID { get; set; }
    }
}
