using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Reads rows of a table or view.
    /// </summary>
    [Serializable]
    public class DBLoadRequestMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBLoadRequestMessage()
            : base(eMessageType.mtDBLoadRequest)
        {
        }

        /// <summary>
        /// The database node
        /// </summary>
        public uint DatabaseID { get; set; }

        /// <summary>
        /// Matches the reply to the request
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// The schema, or null for the default
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// The table or view
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// The columns to read
        /// </summary>
        public List<string> Columns { get; set; }

        /// <summary>
        /// The columns to match
        /// </summary>
        public List<ColumnInfo> WhereColumns { get; set; }

        /// <summary>
        /// The values to match
        /// </summary>
        public List<object> WhereValues { get; set; }

        /// <summary>
        /// How to match
        /// </summary>
        public DbOperation Operation { get; set; }

        /// <summary>
        /// Rows to skip
        /// </summary>
        public uint Offset { get; set; }

        /// <summary>
        /// Rows to read at most
        /// </summary>
        public uint Count { get; set; }
    }
}
