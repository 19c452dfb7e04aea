using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A time zone of an access panel type: the intervals of the week in which access is granted.
    /// </summary>
    [Serializable]
    public class ISTimeZone : ISObject
    {
        /// <summary>
        /// The intervals of the time zone.
        /// </summary>
        public List<TimeZoneInterval> Intervals { get; set; } = new List<TimeZoneInterval>();

        /// <summary>
        /// A time zone is what the Holidays &amp; Time Zones tab lists.
        /// </summary>
        public override bool IsTimeZone
        {
            get { return true; }
        }

        /// <summary>
        /// The intervals, shown below the time zone.
        /// </summary>
        [Browsable(false)]
        public override IEnumerable InternalList
        {
            get { return this.Intervals; }
        }
    }
}
