using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to create a database table and its table node.
    /// </summary>
    [Serializable]
    public class AddDBTableMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddDBTableMessage()
            : base(eMessageType.mtAddDBTable)
        {
        }

        /// <summary>
        /// The database node
        /// </summary>
        public uint DatabaseID { get; set; }

        /// <summary>
        /// The folder of the new table node
        /// </summary>
        public uint TargetID { get; set; }

        /// <summary>
        /// The table's schema
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// The name shown for the table
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The table's name
        /// </summary>
        public string TableName { get; set; }
    }
}
