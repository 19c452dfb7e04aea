using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Tells the clients to show or print a report.
    /// </summary>
    [Serializable]
    public class ReportMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ReportMessage()
            : base(eMessageType.mtReport)
        {
        }

        /// <summary>
        /// The report node
        /// </summary>
        public uint ReportID { get; set; }

        /// <summary>
        /// True to print the report, false to show it
        /// </summary>
        public bool Print { get; set; }
    }
}
