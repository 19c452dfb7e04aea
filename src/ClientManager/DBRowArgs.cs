using System;
using System.Collections.Generic;
using CaldaVan.ISMessaging;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A database row was added, updated or deleted
    /// </summary>
    public class DBRowArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a row
        /// </summary>
        public DBRowArgs(Guid sessionID, string queryID, bool transaction, string schema, string table,
            List<ColumnInfo> columns, List<object> values)
        {
            this.SessionID = sessionID;
            this.QueryID = queryID;
            this.Transaction = transaction;
            this.Schema = schema;
            this.Table = table;
            this.Columns = columns;
            this.Values = values;
        }

        /// <summary>
        /// Session that made the change
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// Query ID of the request that made the change
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// Whether the change was part of a transaction
        /// </summary>
        public bool Transaction { get; set; }

        /// <summary>
        /// Schema of the table
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// Name of the table
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// Columns of the row
        /// </summary>
        public List<ColumnInfo> Columns { get; set; }

        /// <summary>
        /// Values of the row, in the order of Columns
        /// </summary>
        public List<object> Values { get; set; }
    }
}
