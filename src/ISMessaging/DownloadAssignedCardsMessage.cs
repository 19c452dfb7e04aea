using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to download the cards assigned to an access set to the panels.
    /// </summary>
    [Serializable]
    public class DownloadAssignedCardsMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DownloadAssignedCardsMessage()
            : base(eMessageType.mtDownloadAssignedCards)
        {
        }

        /// <summary>
        /// ID of the access set.
        /// </summary>
        public Guid AccessSetID { get; set; }
    }
}
