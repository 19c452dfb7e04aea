using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Sent by a client right after it connects, to say who it is.
    /// </summary>
    [Serializable]
    public class ConnectMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty connect message.
        /// </summary>
        public ConnectMessage()
            : base(eMessageType.mtConnect)
        {
        }

        /// <summary>
        /// Creates a connect message for the named client.
        /// </summary>
        public ConnectMessage(string clientName, byte clientType, string version)
            : this()
        {
            this.ClientName = clientName;
            this.ClientType = clientType;
            this.Version = version;
        }

        /// <summary>
        /// The client's name, for example "[12] HOSTNAME".
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// The kind of client, an eClientType value.
        /// </summary>
        public byte ClientType { get; set; }

        /// <summary>
        /// The client's program version.
        /// </summary>
        public string Version { get; set; }
    }
}
