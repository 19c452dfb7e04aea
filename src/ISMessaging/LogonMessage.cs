using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to log a user on at a computer.
    /// </summary>
    [Serializable]
    public class LogonMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public LogonMessage()
            : base(eMessageType.mtLogon)
        {
        }

        /// <summary>
        /// The user name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The computer logging on
        /// </summary>
        public string ComputerName { get; set; }
    }
}
