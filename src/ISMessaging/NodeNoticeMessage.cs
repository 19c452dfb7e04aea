using System;
using CaldaVan.ISTree;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells the clients that the server's project changed.
    /// </summary>
    [Serializable]
    public class NodeNoticeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public NodeNoticeMessage()
            : base(eMessageType.mtNodeNotice)
        {
        }

        /// <summary>
        /// What happened
        /// </summary>
        public NodeNotice Notice { get; set; }

        /// <summary>
        /// The added, changed or moved node
        /// </summary>
        public ISObject Node { get; set; }

        /// <summary>
        /// The node concerned
        /// </summary>
        public uint NodeID { get; set; }

        /// <summary>
        /// Its parent
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// Its index under the parent
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Its parent before a move
        /// </summary>
        public uint OldParentID { get; set; }

        /// <summary>
        /// The session that made the change
        /// </summary>
        public Guid SessionID { get; set; }
    }
}
