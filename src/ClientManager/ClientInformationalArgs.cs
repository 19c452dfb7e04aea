using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// An informational message from the server for the operator
    /// </summary>
    public class ClientInformationalArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a message
        /// </summary>
        public ClientInformationalArgs(string message, bool speak)
        {
            this.Message = message;
            this.Speak = speak;
        }

        /// <summary>
        /// The message text
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Whether the message is to be spoken instead of shown
        /// </summary>
        public bool Speak { get; set; }
    }
}
