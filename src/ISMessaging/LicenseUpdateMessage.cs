using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// An offline licence update sent to the server.
    /// </summary>
    [Serializable]
    public class LicenseUpdateMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public LicenseUpdateMessage()
            : base(eMessageType.mtLicenseUpdate)
        {
        }

        /// <summary>
        /// The update file's content
        /// </summary>
        public byte[] Data { get; set; }
    }
}
