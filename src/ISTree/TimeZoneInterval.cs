using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An interval of a time zone: days of the week and a time of day from start to end.
    /// </summary>
    [Serializable]
    public class TimeZoneInterval
    {
        /// <summary>
        /// The days of the week, as shown (for example "Mon-Fri").
        /// </summary>
        public string Days { get; set; }

        /// <summary>
        /// Start of the interval.
        /// </summary>
        public TimeSpan Start { get; set; }

        /// <summary>
        /// End of the interval.
        /// </summary>
        public TimeSpan End { get; set; }

        /// <summary>
        /// Display text: the days and the times.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1:hh\\:mm}-{2:hh\\:mm}", this.Days, this.Start, this.End);
        }
    }
}
