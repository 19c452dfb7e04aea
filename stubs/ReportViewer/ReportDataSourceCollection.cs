// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// The data sources of a local report.
    /// </summary>
    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }
}
