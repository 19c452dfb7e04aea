using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Lists the nodes of the project that refer to a node (or to one of its descendants).
    /// </summary>
    public class FindAllReferencing
    {
        /// <summary>
        /// Finds the nodes that refer to the node, or also to its descendants when
        /// includeChildren is set.
        /// </summary>
        public FindAllReferencing(ISObject target, bool includeChildren)
        {
            this.Target = target.ValueName;
            HashSet<ISObject> scope = new HashSet<ISObject>(NodeSearch.Scope(target, includeChildren));
            this.ReferencedBy = NodeSearch.Descendants(target.Project)
                .Where(node => NodeSearch.ReferencesOf(node).Any(scope.Contains))
                .Select(node => node.ValueName)
                .ToArray();
        }

        /// <summary>
        /// The node searched for.
        /// </summary>
        [Description("The node whose referrers are listed.")]
        public string Target { get; private set; }

        /// <summary>
        /// The nodes that refer to it, by full name.
        /// </summary>
        [DisplayName("Referenced By"), Description("The nodes that refer to the node.")]
        public string[] ReferencedBy { get; private set; }
    }
}
