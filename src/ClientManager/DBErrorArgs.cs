using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A database request failed
    /// </summary>
    public class DBErrorArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a failed request
        /// </summary>
        public DBErrorArgs(string queryID, string error)
        {
            this.QueryID = queryID;
            this.Error = error;
        }

        /// <summary>
        /// Query ID of the failed request
        /// </summary>
        public string QueryID { get; set; }

        /// <summary>
        /// The error text
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Returns the error text
        /// </summary>
        public override string ToString()
        {
            return this.Error;
        }
    }
}
