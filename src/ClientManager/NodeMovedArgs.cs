using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A project node moved to another parent
    /// </summary>
    public class NodeMovedArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a moved node
        /// </summary>
        public NodeMovedArgs(uint targetID, uint oldParentID)
        {
            this.TargetID = targetID;
            this.OldParentID = oldParentID;
        }

        /// <summary>
        /// ID of the moved node
        /// </summary>
        public uint TargetID { get; set; }

        /// <summary>
        /// ID of its former parent
        /// </summary>
        public uint OldParentID { get; set; }
    }
}
