using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A database request failed.
    /// </summary>
    [Serializable]
    public class DBErrorMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBErrorMessage()
            : base(eMessageType.mtDBError)
        {
        }

        /// <summary>
        /// The request's ID
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// What the database said
        /// </summary>
        public string Error { get; set; }
    }
}
