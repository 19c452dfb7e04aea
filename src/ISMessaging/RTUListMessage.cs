using System;
using System.Collections.Generic;
using CaldaVan.ClientManager;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells a client which panel (RTU) types it can add under a parent for a driver.
    /// </summary>
    [Serializable]
    public class RTUListMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public RTUListMessage()
            : base(eMessageType.mtRTUList)
        {
        }

        /// <summary>
        /// The parent of the new panel
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The driver of the new panel
        /// </summary>
        public uint DriverID { get; set; }

        /// <summary>
        /// The panel types
        /// </summary>
        public List<RTUInfo> RTUList { get; set; }
    }
}
