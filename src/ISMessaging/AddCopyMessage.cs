using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a copy of a node (with its subtree) under a parent.
    /// </summary>
    [Serializable]
    public class AddCopyMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddCopyMessage()
            : base(eMessageType.mtAddCopy)
        {
        }

        /// <summary>
        /// The parent of the copy
        /// </summary>
        public uint NewParentID { get; set; }

        /// <summary>
        /// The node copied
        /// </summary>
        public uint SourceID { get; set; }
    }
}
