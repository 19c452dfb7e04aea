using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells a session that its transaction completed.
    /// </summary>
    [Serializable]
    public class DBTransactionResultMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBTransactionResultMessage()
            : base(eMessageType.mtDBTransactionResult)
        {
        }

        /// <summary>
        /// The transaction's ID
        /// </summary>
        public string QueryID { get; set; }
    }
}
