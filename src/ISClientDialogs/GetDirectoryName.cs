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
    }
}
