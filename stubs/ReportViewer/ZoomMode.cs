// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// How the viewer zooms the report; the stand-in keeps the value only.
    /// </summary>
    public enum ZoomMode
    {
        /// <summary>A whole page fits in the viewer.</summary>
        FullPage,

        /// <summary>The page width fits in the viewer.</summary>
        PageWidth,

        /// <summary>A zoom percentage.</summary>
        Percent
    }
}
