using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server for the versions of its files.
    /// </summary>
    [Serializable]
    public class GetVersionInfoMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public GetVersionInfoMessage()
            : base(eMessageType.mtGetVersionInfo)
        {
        }
    }
}
