using System.Collections.Generic;
using System.ComponentModel;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The name of a new folder.
    /// </summary>
    public class GetDirectoryName
    {
        /// <summary>
        /// Creates the dialog with an empty name.
        /// </summary>
        public GetDirectoryName()
        {
            this.Name = string.Empty;
        }

        /// <summary>
        /// The folder name.
        /// </summary>
        [Description("The name of the new folder.")]
        public string Name { get; set; }

        /// <summary>
        /// The name cannot be empty nor hold a path separator.
        /// </summary>
        public List<string> Validate()
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrWhiteSpace(this.Name) || this.Name.IndexOfAny(new[] { '/', '\\' }) >= 0)
                errors.Add("The folder name cannot be empty nor hold / or \\.");
            return errors;
        }
    }
}
