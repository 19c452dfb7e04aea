using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks a client to show (or close) a popup screen or popup queue.
    /// </summary>
    [Serializable]
    public class PopupMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public PopupMessage()
            : base(eMessageType.mtPopup)
        {
        }

        /// <summary>
        /// The popup screen or popup queue
        /// </summary>
        public uint ObjectID { get; set; }

        /// <summary>
        /// True to show, false to close
        /// </summary>
        public bool Show { get; set; }

        /// <summary>
        /// Whether the window has a frame
        /// </summary>
        public bool Dialog { get; set; }

        /// <summary>
        /// Screen position of the left edge
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Screen position of the top edge
        /// </summary>
        public double Top { get; set; }
    }
}
