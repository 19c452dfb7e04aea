using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A parameter of a report and its value.
    /// </summary>
    [Serializable]
    public class ReportSetting
    {
        /// <summary>
        /// Name of the parameter in the report.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Text that asks for the value.
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// The value.
        /// </summary>
        public string Value { get; set; }
    }
}
