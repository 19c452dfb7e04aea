using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a comm method of a type from its comm method list under a driver.
    /// </summary>
    [Serializable]
    public class AddCommMethodMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddCommMethodMessage()
            : base(eMessageType.mtAddCommMethod)
        {
        }

        /// <summary>
        /// The driver
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The comm method type
        /// </summary>
        public string CommMethodType { get; set; }
    }
}
