using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Starts or completes a database transaction of this session.
    /// </summary>
    [Serializable]
    public class DBTransactionMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBTransactionMessage()
            : base(eMessageType.mtDBTransaction)
        {
        }

        /// <summary>
        /// True to start, false to complete
        /// </summary>
        public bool Start { get; set; }

        /// <summary>
        /// At the start: the query ID that the transaction's row notices, errors and result carry
        /// </summary>
        public string QueryID { get; set; }
    }
}
