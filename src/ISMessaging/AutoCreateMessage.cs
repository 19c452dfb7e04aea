using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to create under a target the children that a dropped source node implies.
    /// </summary>
    [Serializable]
    public class AutoCreateMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AutoCreateMessage()
            : base(eMessageType.mtAutoCreate)
        {
        }

        /// <summary>
        /// The node dropped on
        /// </summary>
        public uint TargetID { get; set; }

        /// <summary>
        /// The node dropped
        /// </summary>
        public uint SourceID { get; set; }
    }
}
