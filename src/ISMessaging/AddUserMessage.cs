using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a user copied from a template user.
    /// </summary>
    [Serializable]
    public class AddUserMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddUserMessage()
            : base(eMessageType.mtAddUser)
        {
        }

        /// <summary>
        /// The user copied
        /// </summary>
        public uint TemplateID { get; set; }
    }
}
