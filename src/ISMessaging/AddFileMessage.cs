using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a file node (or, without content, a folder) under a file folder.
    /// </summary>
    [Serializable]
    public class AddFileMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddFileMessage()
            : base(eMessageType.mtAddFile)
        {
        }

        /// <summary>
        /// The folder
        /// </summary>
        public uint ParentID { get; set; }

        /// <summary>
        /// The file or folder name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The file's bytes; null for a folder
        /// </summary>
        public byte[] Content { get; set; }
    }
}
