// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Where a report is processed; the stand-in only processes locally.
    /// </summary>
    public enum ProcessingMode
    {
        /// <summary>Processed in the client.</summary>
        Local,

        /// <summary>Processed by a report server.</summary>
        Remote
    }
}
