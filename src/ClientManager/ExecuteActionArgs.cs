using System;
using CaldaVan.ISTree;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The server asks this client to carry out an operator action
    /// </summary>
    public class ExecuteActionArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for an action and its target
        /// </summary>
        public ExecuteActionArgs(ActionType action, uint targetID)
        {
            this.Action = action;
            this.TargetID = targetID;
        }

        /// <summary>
        /// The action
        /// </summary>
        public ActionType Action { get; set; }

        /// <summary>
        /// ID of the target (UInt32.MaxValue when none)
        /// </summary>
        public uint TargetID { get; set; }
    }
}
