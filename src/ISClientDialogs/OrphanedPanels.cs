using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Lists the panels whose driver no longer exists.
    /// </summary>
    public class OrphanedPanels
    {
        /// <summary>
        /// Creates the list for the orphaned panels of a project.
        /// </summary>
        public OrphanedPanels(ISProject project, List<ISRTU> orphanedPanels)
        {
            this.Panels = orphanedPanels.Select(panel => panel.ValueName).ToArray();
        }

        /// <summary>
        /// The orphaned panels, by full name.
        /// </summary>
        [Description("The panels whose driver no longer exists.")]
        public string[] Panels { get; private set; }
    }
}
