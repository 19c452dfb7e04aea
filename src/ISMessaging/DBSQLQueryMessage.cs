using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Runs SQL on a database.
    /// </summary>
    [Serializable]
    public class DBSQLQueryMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBSQLQueryMessage()
            : base(eMessageType.mtDBSQLQuery)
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
        /// The query
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// The parameters
        /// </summary>
        public List<ColumnInfo> ParameterColumns { get; set; }

        /// <summary>
        /// Their values
        /// </summary>
        public List<object> ParameterValues { get; set; }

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
