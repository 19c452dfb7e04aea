using System;
using CaldaVan.ISMessaging;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A message from the server, passed on as it arrived
    /// </summary>
    public class MessageArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a message
        /// </summary>
        public MessageArgs(MessageBase message)
        {
            this.Message = message;
        }

        /// <summary>
        /// The message
        /// </summary>
        public MessageBase Message { get; set; }
    }
}
