using System.Collections.Generic;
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

        /// <summary>
        /// At least one node is added.
        /// </summary>
        public List<string> Validate()
        {
            List<string> errors = new List<string>();
            if (this.QuantityToAdd < 1)
                errors.Add("The quantity to add must be at least 1.");
            return errors;
        }
    }
}
