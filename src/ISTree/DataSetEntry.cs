using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A data set of a report definition: its name and the query that fills it.
    /// </summary>
    public class DataSetEntry
    {
        /// <summary>
        /// Name of the data set in the report.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Moves a saved start and end date to the present, keeping the length of the range;
        /// true when they were changed.
        /// </summary>
        public static bool UpdateStartEndDate(string start, string end, out string newStart, out string newEnd)
        {
            // Reports come later (issue [Reports]).
            throw new NotImplementedException();
        }

        /// <summary>
        /// The data set's query with the values of the parameters put in.
        /// </summary>
        public string BuildQueryString(List<ReportSetting> parameters)
        {
            // Reports come later (issue [Reports]).
            throw new NotImplementedException();
        }
    }
}
