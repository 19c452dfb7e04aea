using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A holiday of a holiday group.
    /// </summary>
    [Serializable]
    public class ISHoliday : ISObject
    {
        /// <summary>
        /// Day of the holiday.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Display text: the name and the day.
        /// </summary>
        public override string ToString()
        {
            return this.Name + " (" + this.Date.ToShortDateString() + ")";
        }
    }
}
