using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server for the content of a project file (a report, document, image or sound
    /// node); the answer is a FileDataMessage.
    /// </summary>
    [Serializable]
    public class FileRequestMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public FileRequestMessage()
            : base(eMessageType.mtFileRequest)
        {
        }

        /// <summary>
        /// The file node
        /// </summary>
        public uint NodeID { get; set; }
    }
}
