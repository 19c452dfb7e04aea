using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells a client which driver types it can add under a parent.
    /// </summary>
    [Serializable]
    public class DriverListMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DriverListMessage()
            : base(eMessageType.mtDriverList)
        {
        }

        /// <summary>
        /// The parent of the new driver
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The driver types
        /// </summary>
        public List<string> DriverList { get; set; }
    }
}
