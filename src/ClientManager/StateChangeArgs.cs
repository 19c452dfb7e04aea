using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The state of a project node changed
    /// </summary>
    public class StateChangeArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a node
        /// </summary>
        public StateChangeArgs(uint objectID)
        {
            this.ObjectID = objectID;
        }

        /// <summary>
        /// ID of the node
        /// </summary>
        public uint ObjectID { get; set; }
    }
}
