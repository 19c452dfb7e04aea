using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Lists the nodes that a node (and optionally its descendants) refers to.
    /// </summary>
    public class FindAllReferences
    {
        /// <summary>
        /// Finds the references of the node, and of its descendants when includeChildren is set.
        /// </summary>
        public FindAllReferences(ISObject target, bool includeChildren)
        {
            this.Target = target.ValueName;
            List<ISObject> references = new List<ISObject>();
            foreach (ISObject node in NodeSearch.Scope(target, includeChildren))
                references.AddRange(NodeSearch.ReferencesOf(node));
            this.References = references.Distinct().Select(node => node.ValueName).ToArray();
        }

        /// <summary>
        /// The node searched from.
        /// </summary>
        [Description("The node whose references are listed.")]
        public string Target { get; private set; }

        /// <summary>
        /// The nodes referred to, by full name.
        /// </summary>
        [Description("The nodes referred to.")]
        public string[] References { get; private set; }
    }
}
