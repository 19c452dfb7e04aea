using System;

namespace CaldaVan.CommonUtil
{
    /// <summary>
    /// Carries one line of log output.
    /// </summary>
    public class LogMessageArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a log line.
        /// </summary>
        public LogMessageArgs(string message)
        {
            this.Message = message;
        }

        /// <summary>
        /// The log text.
        /// </summary>
        public string Message { get; private set; }
    }
}
