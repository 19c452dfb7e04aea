using System.ComponentModel;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The name of the node to find; * and ? are wildcards.
    /// </summary>
    public class FindNodeByName
    {
        /// <summary>
        /// Creates the dialog with an empty name.
        /// </summary>
        public FindNodeByName()
        {
            this.Name = string.Empty;
        }

        /// <summary>
        /// The name, with * for any characters and ? for one.
        /// </summary>
        [Description("The name of the node to find; * matches any characters and ? one character.")]
        public string Name { get; set; }
    }
}
