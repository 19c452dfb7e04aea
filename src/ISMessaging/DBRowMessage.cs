using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Adds, updates or deletes a database row.
    /// </summary>
    [Serializable]
    public class DBRowMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBRowMessage()
            : base(eMessageType.mtDBRow)
        {
        }

        /// <summary>
        /// What to do
        /// </summary>
        public DBRowOperation Operation { get; set; }

        /// <summary>
        /// The database node
        /// </summary>
        public uint DatabaseID { get; set; }

        /// <summary>
        /// The schema, or null for the default
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// The table
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// The columns; for an update or delete the key columns come first
        /// </summary>
        public List<ColumnInfo> Columns { get; set; }

        /// <summary>
        /// Their values
        /// </summary>
        public List<object> Values { get; set; }
    }
}
