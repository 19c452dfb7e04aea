using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells the clients that a database row was added, updated or deleted.
    /// </summary>
    [Serializable]
    public class DBRowNoticeMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBRowNoticeMessage()
            : base(eMessageType.mtDBRowNotice)
        {
        }

        /// <summary>
        /// What was done
        /// </summary>
        public DBRowOperation Operation { get; set; }

        /// <summary>
        /// The session that did it
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The request's ID
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// True inside a transaction
        /// </summary>
        public bool Transaction { get; set; }

        /// <summary>
        /// The schema
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// The table
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// The columns
        /// </summary>
        public List<ColumnInfo> Columns { get; set; }

        /// <summary>
        /// The row
        /// </summary>
        public List<object> Values { get; set; }
    }
}
