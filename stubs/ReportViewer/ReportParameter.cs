// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given.

using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A named report parameter with its values.
    /// </summary>
    public class ReportParameter
    {
        /// <summary>
        /// Creates a parameter with one value.
        /// </summary>
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Values = new StringCollection();
            this.Values.Add(value);
        }

        /// <summary>
        /// The parameter name, as in the report definition.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The parameter values.
        /// </summary>
        public StringCollection Values { get; private set; }
    }
}
