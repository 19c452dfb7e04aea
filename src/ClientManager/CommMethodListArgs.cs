using System;
using System.Collections.Generic;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// The comm method types that can be added under a driver
    /// </summary>
    public class CommMethodListArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a parent node and its choices
        /// </summary>
        public CommMethodListArgs(uint parentID, List<string> commMethodList)
        {
            this.ParentID = parentID;
            this.CommMethodList = commMethodList;
        }

        /// <summary>
        /// ID of the driver to add to
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// Names of the comm method types
        /// </summary>
        public List<string> CommMethodList { get; set; }
    }
}
