using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to download a part of its configuration to a panel.
    /// </summary>
    [Serializable]
    public class DownloadMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DownloadMessage()
            : base(eMessageType.mtDownload)
        {
        }

        /// <summary>
        /// ID of the panel (RTU node).
        /// </summary>
        public uint RTUID { get; set; }

        /// <summary>
        /// What is downloaded.
        /// </summary>
        public DownloadType DownloadType { get; set; }
    }
}
