using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server for leave to edit a node; the answer is a BeginEditMessage.
    /// </summary>
    [Serializable]
    public class EditRequestMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public EditRequestMessage()
            : base(eMessageType.mtEditRequest)
        {
        }

        /// <summary>
        /// The node to edit
        /// </summary>
        public uint NodeID { get; set; }
    }
}
