using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The content of a project file, as the server keeps it.
    /// </summary>
    [Serializable]
    public class FileDataMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public FileDataMessage()
            : base(eMessageType.mtFileData)
        {
        }

        /// <summary>
        /// The file node
        /// </summary>
        public uint NodeID { get; set; }

        /// <summary>
        /// The file's bytes, or null when the server has no such file
        /// </summary>
        public byte[] Content { get; set; }
    }
}
