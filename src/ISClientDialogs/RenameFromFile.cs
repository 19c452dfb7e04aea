using System.Collections.Generic;
using System.ComponentModel;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Reviews the renames read from a rename file before they are applied.
    /// </summary>
    public class RenameFromFile
    {
        /// <summary>
        /// Creates an option for every listed ID that is a node of the project (IDs of nodes
        /// that no longer exist are left out).
        /// </summary>
        public RenameFromFile(SessionInfo session, ISObject target, Dictionary<uint, string> renames)
        {
            this.Target = target.ValueName;
            List<RenameOption> options = new List<RenameOption>();
            foreach (KeyValuePair<uint, string> rename in renames)
            {
                ISObject node = session.Project.FindNodeByID(rename.Key);
                if (node != null)
                    options.Add(new RenameOption(node, rename.Value));
            }

            this.RenameOptions = options.ToArray();
        }

        /// <summary>
        /// The node whose descendants are renamed, by full name.
        /// </summary>
        [Description("The node under which nodes are renamed.")]
        public string Target { get; private set; }

        /// <summary>
        /// The renames, each applied when checked.
        /// </summary>
        [DisplayName("Renames"), Description("The renames read from the file; only the checked ones are applied.")]
        public RenameOption[] RenameOptions { get; private set; }
    }
}
