using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// Names a project node that was added, changed, deleted or is to be edited or refreshed
    /// </summary>
    public class RefreshArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a node and the session that caused the change
        /// </summary>
        public RefreshArgs(uint objectID, Guid sessionID)
        {
            this.ObjectID = objectID;
            this.SessionID = sessionID;
        }

        /// <summary>
        /// ID of the node
        /// </summary>
        public uint ObjectID { get; set; }

        /// <summary>
        /// Session that caused the change (Guid.Empty when none)
        /// </summary>
        public Guid SessionID { get; set; }
    }
}
