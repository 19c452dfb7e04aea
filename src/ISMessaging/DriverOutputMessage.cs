using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Debug output of a driver, sent to connected message monitors.
    /// </summary>
    [Serializable]
    public class DriverOutputMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty output message.
        /// </summary>
        public DriverOutputMessage()
            : base(eMessageType.mtDriverOutput)
        {
        }

        /// <summary>
        /// Creates an output message with the given text.
        /// </summary>
        public DriverOutputMessage(string output)
            : this()
        {
            this.Output = output;
        }

        /// <summary>
        /// The output text.
        /// </summary>
        public string Output { get; set; }
    }
}
