using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to reprogram the points (and their text labels) of a node, and of the
    /// nodes under it when asked.
    /// </summary>
    [Serializable]
    public class ReprogramMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ReprogramMessage()
            : base(eMessageType.mtReprogram)
        {
        }

        /// <summary>
        /// The node reprogrammed
        /// </summary>
        public uint NodeID { get; set; }

        /// <summary>
        /// True to reprogram the nodes under it too
        /// </summary>
        public bool IncludeChildren { get; set; }
    }
}
