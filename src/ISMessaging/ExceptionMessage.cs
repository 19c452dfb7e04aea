using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Reports an exception that occurred in a client to the server.
    /// </summary>
    [Serializable]
    public class ExceptionMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty exception message.
        /// </summary>
        public ExceptionMessage()
            : base(eMessageType.mtException)
        {
        }

        /// <summary>
        /// Creates an exception message.
        /// </summary>
        public ExceptionMessage(Guid sessionID, string computerName, string application, string source, string text, string stackTrace)
            : this()
        {
            this.SessionID = sessionID;
            this.ComputerName = computerName;
            this.Application = application;
            this.Source = source;
            this.Text = text;
            this.StackTrace = stackTrace;
        }

        /// <summary>
        /// The session of the reporting client.
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The name of the reporting computer.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// The reporting application.
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// The object that reported the error.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The error text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The exception's stack trace, or empty.
        /// </summary>
        public string StackTrace { get; set; }
    }
}
