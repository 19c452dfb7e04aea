using System;
using System.Collections.Generic;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The server's answer to a logon: refused with an error, or the session with the whole project.
    /// </summary>
    [Serializable]
    public class LogonReplyMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public LogonReplyMessage()
            : base(eMessageType.mtLogonReply)
        {
        }

        /// <summary>
        /// True when the user is logged on
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Why the logon was refused
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// The new session
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The whole project
        /// </summary>
        public ISProject Project { get; set; }

        /// <summary>
        /// The logged-on user
        /// </summary>
        public uint UserID { get; set; }

        /// <summary>
        /// This computer's node
        /// </summary>
        public uint ComputerID { get; set; }

        /// <summary>
        /// The licence information
        /// </summary>
        public LicenseInfoMessage LicenseInfo { get; set; }

        /// <summary>
        /// The alarms in the server's alarm list, in queue order
        /// </summary>
        public List<AlarmData> Alarms { get; set; }

        /// <summary>
        /// The nodes (points, panels) that are high now; the screen objects' states follow them
        /// </summary>
        public List<uint> HighNodes { get; set; }
    }
}
