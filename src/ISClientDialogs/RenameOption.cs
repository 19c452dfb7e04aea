using System.ComponentModel;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// One rename read from a rename file: the node, its new name, and whether to apply it.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RenameOption
    {
        /// <summary>
        /// Creates the option for a node; it is checked when the name changes.
        /// </summary>
        public RenameOption(ISObject target, string newName)
        {
            this.Target = target;
            this.NewName = newName;
            this.Checked = target.Name != newName;
        }

        /// <summary>
        /// Whether the rename is applied.
        /// </summary>
        [Description("Whether the node is renamed.")]
        public bool Checked { get; set; }

        /// <summary>
        /// The node renamed.
        /// </summary>
        [ReadOnly(true), Description("The node renamed.")]
        public ISObject Target { get; private set; }

        /// <summary>
        /// The new name.
        /// </summary>
        [DisplayName("New Name"), Description("The node's new name.")]
        public string NewName { get; set; }

        /// <summary>
        /// Shows the rename as "old -> new".
        /// </summary>
        public override string ToString()
        {
            return this.Target.Name + " -> " + this.NewName;
        }
    }
}
