using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A database transaction finished
    /// </summary>
    public class DBTransactionResultArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a transaction
        /// </summary>
        public DBTransactionResultArgs(string queryID)
        {
            this.QueryID = queryID;
        }

        /// <summary>
        /// Query ID of the transaction
        /// </summary>
        public string QueryID { get; set; }
    }
}
