using System;
using System.Collections.Generic;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The panel types that a driver can add under a node
    /// </summary>
    public class RTUListArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a parent node, its driver and the choices
        /// </summary>
        public RTUListArgs(uint parentID, uint driverID, List<RTUInfo> rtuList)
        {
            this.ParentID = parentID;
            this.DriverID = driverID;
            this.RTUList = rtuList;
        }

        /// <summary>
        /// ID of the node to add to
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// ID of the driver of the new panels
        /// </summary>
        public uint DriverID { get; set; }

        /// <summary>
        /// The panel types
        /// </summary>
        public List<RTUInfo> RTUList { get; set; }
    }
}
