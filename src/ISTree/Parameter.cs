namespace CaldaVan.ISTree
{
    /// <summary>
    /// A report parameter as the user edits it before a report runs.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Creates a parameter.
        /// </summary>
        public Parameter(string name, string prompt, string value)
        {
            this.Name = name;
            this.Prompt = prompt;
            this.Value = value;
        }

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
