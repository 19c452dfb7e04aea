using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A report is to be shown or printed
    /// </summary>
    public class ReportArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a report
        /// </summary>
        public ReportArgs(uint reportID, bool print)
        {
            this.ReportID = reportID;
            this.Print = print;
        }

        /// <summary>
        /// ID of the report node
        /// </summary>
        public uint ReportID { get; set; }

        /// <summary>
        /// True to print the report, false to show it
        /// </summary>
        public bool Print { get; set; }
    }
}
