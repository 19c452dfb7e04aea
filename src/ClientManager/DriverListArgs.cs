using System;
using System.Collections.Generic;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The driver types that can be added under a node
    /// </summary>
    public class DriverListArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a parent node and its choices
        /// </summary>
        public DriverListArgs(uint parentID, List<string> driverList)
        {
            this.ParentID = parentID;
            this.DriverList = driverList;
        }

        /// <summary>
        /// ID of the node to add to
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// Names of the driver types
        /// </summary>
        public List<string> DriverList { get; set; }
    }
}
