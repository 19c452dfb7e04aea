// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A warning given back by LocalReport.Render.
    /// </summary>
    public sealed class Warning
    {
        /// <summary>
        /// Creates a warning with its text.
        /// </summary>
        internal Warning(string message)
        {
            this.Message = message;
        }

        /// <summary>
        /// The text of the warning.
        /// </summary>
        public string Message { get; private set; }
    }
}
