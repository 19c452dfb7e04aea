using System;
using CaldaVan.ISTree;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add copies of a template node under a parent.
    /// </summary>
    [Serializable]
    public class AddNodeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddNodeMessage()
            : base(eMessageType.mtAddNode)
        {
        }

        /// <summary>
        /// The parent of the new nodes
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The node to copy
        /// </summary>
        public ISObject Template { get; set; }

        /// <summary>
        /// A node that the new ones link to, or 0
        /// </summary>
        public uint LinkID { get; set; }

        /// <summary>
        /// How many to add
        /// </summary>
        public int Quantity { get; set; }
    }
}
