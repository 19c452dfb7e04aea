using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Grants an edit request: the client opens the node's editor.
    /// </summary>
    [Serializable]
    public class BeginEditMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public BeginEditMessage()
            : base(eMessageType.mtBeginEdit)
        {
        }

        /// <summary>
        /// The node to edit
        /// </summary>
        public uint NodeID { get; set; }
    }
}
