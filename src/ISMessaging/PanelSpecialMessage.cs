using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A panel's request for command or status information, passed to open property pages and
    /// quick configurations.
    /// </summary>
    [Serializable]
    public class PanelSpecialMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty panel special message.
        /// </summary>
        public PanelSpecialMessage()
            : base(eMessageType.mtPanelSpecial)
        {
        }

        /// <summary>
        /// The ID of the panel (RTU) node that sent the request.
        /// </summary>
        public uint RTUID { get; set; }

        /// <summary>
        /// The request's data as the panel sent it.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
