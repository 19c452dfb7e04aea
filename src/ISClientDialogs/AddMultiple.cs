using System.ComponentModel;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// How many nodes to add at once.
    /// </summary>
    public class AddMultiple
    {
        /// <summary>
        /// Creates the dialog for one node.
        /// </summary>
        public AddMultiple()
        {
            this.QuantityToAdd = 1;
        }

        /// <summary>
        /// The number of nodes to add.
        /// </summary>
        [DisplayName("Quantity To Add"), Description("The number of nodes to add.")]
        public int QuantityToAdd { get; set; }
    }
}
