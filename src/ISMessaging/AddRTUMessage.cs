using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a panel (RTU) of a type from its RTU list under a parent.
    /// </summary>
    [Serializable]
    public class AddRTUMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddRTUMessage()
            : base(eMessageType.mtAddRTU)
        {
        }

        /// <summary>
        /// The parent of the new panel
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// Class name of the panel's node type
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Vendor of the panel type
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// Device name of the panel type
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// The driver of the panel
        /// </summary>
        public uint DriverID { get; set; }
    }
}
