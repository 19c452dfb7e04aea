using System;
using System.Collections;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A popup alarm queue: a window of the alarms that opens at a given place.
    /// </summary>
    [Serializable]
    public class ISPopupQueue : ISObject
    {
        /// <summary>
        /// True when the queue opens by itself when it holds alarms.
        /// </summary>
        public bool AutoPopup { get; set; }

        /// <summary>
        /// Left of the queue window on the screen.
        /// </summary>
        public double PopupX { get; set; }

        /// <summary>
        /// Top of the queue window on the screen.
        /// </summary>
        public double PopupY { get; set; }

        /// <summary>
        /// True when the queue would show any of the given alarms. The queue has no filter
        /// settings of its own, so every alarm counts.
        /// </summary>
        public bool HasUnfilteredAlarms(IEnumerable alarms)
        {
            if (alarms == null)
            {
                return false;
            }

            foreach (object alarm in alarms)
            {
                if (alarm != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
