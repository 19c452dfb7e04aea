using System;
using CaldaVan.ISTree;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Sends a changed node to the server, which applies it to its project.
    /// </summary>
    [Serializable]
    public class ChangeNodeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ChangeNodeMessage()
            : base(eMessageType.mtChangeNode)
        {
        }

        /// <summary>
        /// The node with its new values
        /// </summary>
        public ISObject Node { get; set; }
    }
}
