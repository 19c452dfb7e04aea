using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to set one property of a node.
    /// </summary>
    [Serializable]
    public class SetPropertyMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public SetPropertyMessage()
            : base(eMessageType.mtSetProperty)
        {
        }

        /// <summary>
        /// The node
        /// </summary>
        public uint NodeID { get; set; }

        /// <summary>
        /// The property's name
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The new value
        /// </summary>
        public object Value { get; set; }
    }
}
