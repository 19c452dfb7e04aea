using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells a client which comm method types it can add under a driver.
    /// </summary>
    [Serializable]
    public class CommMethodListMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public CommMethodListMessage()
            : base(eMessageType.mtCommMethodList)
        {
        }

        /// <summary>
        /// The driver
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The comm method types
        /// </summary>
        public List<string> CommMethodList { get; set; }
    }
}
