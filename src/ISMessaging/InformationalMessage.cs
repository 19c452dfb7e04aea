using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Text for the operator.
    /// </summary>
    [Serializable]
    public class InformationalMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public InformationalMessage()
            : base(eMessageType.mtInformational)
        {
        }

        /// <summary>
        /// The text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// True to speak it instead of showing it
        /// </summary>
        public bool Speak { get; set; }
    }
}
