using System;
using System.Collections.Generic;
using System.IO;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A report with stored parameter values.
    /// </summary>
    [Serializable]
    public class ISReportSettings : ISReport
    {
        /// <summary>
        /// Creates report settings with no parameters.
        /// </summary>
        public ISReportSettings()
        {
            this.Parameters = new List<ReportSetting>();
        }

        /// <summary>
        /// The stored parameter values.
        /// </summary>
        public List<ReportSetting> Parameters { get; set; }

        /// <summary>
        /// Reads the data sets and parameters of a report definition (RDL): the data sets with
        /// their queries, the parameters, and for each parameter that takes its values from a
        /// data set, the name of that data set.
        /// </summary>
        public static void LoadReportParameters(Stream rdl, out List<DataSetEntry> dataSets, out List<ReportSetting> parameters, out Dictionary<ReportSetting, string> parameterDataSets)
        {
            // Reports come later (issue [Reports]).
            throw new NotImplementedException();
        }
    }
}
