using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to drop a column of a database table and delete its field node.
    /// </summary>
    [Serializable]
    public class DeleteDBColumnMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DeleteDBColumnMessage()
            : base(eMessageType.mtDeleteDBColumn)
        {
        }

        /// <summary>
        /// The table node
        /// </summary>
        public uint TableID { get; set; }

        /// <summary>
        /// The table's schema
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// The field node
        /// </summary>
        public uint FieldID { get; set; }
    }
}
