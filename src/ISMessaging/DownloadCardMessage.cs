using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to download a card (a Brineno tag) through a receiver driver.
    /// </summary>
    [Serializable]
    public class DownloadCardMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DownloadCardMessage()
            : base(eMessageType.mtDownloadCard)
        {
        }

        /// <summary>
        /// The card holder (Guid.Empty for a Brineno tag)
        /// </summary>
        public Guid PersonnelID { get; set; }

        /// <summary>
        /// The card (token) to download
        /// </summary>
        public Guid TokenID { get; set; }

        /// <summary>
        /// ID of the receiver driver that takes the card
        /// </summary>
        public uint ReceiverDriverID { get; set; }
    }
}
