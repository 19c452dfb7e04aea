using System;

namespace CaldaVan.VideoCommon
{
    /// <summary>
    /// An alarm shown on a camera's timeline: what raised it and the span of video it covers.
    /// </summary>
    public class VideoAlarm
    {
        /// <summary>
        /// Creates an alarm.
        /// </summary>
        public VideoAlarm(VideoAlarmType type, string text, DateTime startTime, DateTime endTime)
        {
            this.Type = type;
            this.Text = text;
            this.StartTime = startTime;
            this.EndTime = endTime;
        }

        /// <summary>
        /// What raised the alarm.
        /// </summary>
        public VideoAlarmType Type { get; set; }

        /// <summary>
        /// The alarm text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Start of the video span.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// End of the video span.
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
