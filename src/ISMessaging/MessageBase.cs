using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Base of every message sent between clients, the server and drivers.
    /// </summary>
    [Serializable]
    public abstract class MessageBase
    {
        /// <summary>
        /// Creates a message of the given type.
        /// </summary>
        protected MessageBase(eMessageType type)
        {
            this.Type = (short)type;
        }

        /// <summary>
        /// The message type, one of the eMessageType values.
        /// </summary>
        public short Type { get; private set; }
    }
}
