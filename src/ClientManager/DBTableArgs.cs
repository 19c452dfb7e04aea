using System;
using System.Collections.Generic;
using CaldaVan.ISMessaging;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The rows that a database query returned
    /// </summary>
    public class DBTableArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a query result
        /// </summary>
        public DBTableArgs(string queryID, string table, List<ColumnInfo> columns, List<List<object>> rows)
        {
            this.QueryID = queryID;
            this.Table = table;
            this.Columns = columns;
            this.Rows = rows;
        }

        /// <summary>
        /// Query ID of the request
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// Name of the table queried
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// Columns of the rows
        /// </summary>
        public List<ColumnInfo> Columns { get; set; }

        /// <summary>
        /// The rows, each in the order of Columns
        /// </summary>
        public List<List<object>> Rows { get; set; }
    }
}
