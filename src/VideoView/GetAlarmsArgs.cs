using System;

namespace CaldaVan.VideoCommon
{
    /// <summary>
    /// Asks the host for the alarms of a camera within a time span.
    /// </summary>
    public class GetAlarmsArgs : EventArgs
    {
        /// <summary>
        /// Creates the request for the given span.
        /// </summary>
        public GetAlarmsArgs(DateTime startTime, DateTime endTime)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
        }

        /// <summary>
        /// Start of the span.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// End of the span.
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
