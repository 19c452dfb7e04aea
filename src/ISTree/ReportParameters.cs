using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// The parameters of a report, edited together in a properties form.
    /// </summary>
    public class ReportParameters
    {
        /// <summary>
        /// Creates the set of parameters.
        /// </summary>
        public ReportParameters(List<Parameter> parameters)
        {
            this.Parameters = parameters;
        }

        /// <summary>
        /// The parameters.
        /// </summary>
        public List<Parameter> Parameters { get; set; }
    }
}
