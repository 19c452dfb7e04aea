using System.ComponentModel;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The ID of the node to find.
    /// </summary>
    public class FindNodeByID
    {
        /// <summary>
        /// The node ID.
        /// </summary>
        [Description("The ID of the node to find.")]
        public uint ID { get; set; }
    }
}
