using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a driver of a type from its driver list.
    /// </summary>
    [Serializable]
    public class AddDriverMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddDriverMessage()
            : base(eMessageType.mtAddDriver)
        {
        }

        /// <summary>
        /// The parent of the new driver
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The driver type
        /// </summary>
        public string DriverType { get; set; }
    }
}
