// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// How the viewer lays out the report; the stand-in keeps the value only.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>Screen layout.</summary>
        Normal,

        /// <summary>Print preview layout.</summary>
        PrintLayout
    }
}
