// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

using System.Data;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A named data set of a report and the table that fills it.
    /// </summary>
    public class ReportDataSource
    {
        /// <summary>
        /// Creates a data source from a table.
        /// </summary>
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            this.Name = name;
            this.Value = dataSourceValue;
        }

        /// <summary>
        /// The data set name, as in the report definition.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The rows of the data set.
        /// </summary>
        public object Value { get; set; }
    }
}
