using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Rows read from a database.
    /// </summary>
    [Serializable]
    public class DBTableDataMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBTableDataMessage()
            : base(eMessageType.mtDBTableData)
        {
        }

        /// <summary>
        /// The request's ID
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// The table read
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// The columns
        /// </summary>
        public List<ColumnInfo> Columns { get; set; }

        /// <summary>
        /// The rows
        /// </summary>
        public List<List<object>> Rows { get; set; }
    }
}
