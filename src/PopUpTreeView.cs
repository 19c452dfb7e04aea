using System;
using System.Windows.Forms;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A separate window with the project tree below one node, opened from the design view.
    /// </summary>
    public class PopUpTreeView : Form
    {
        /// <summary>
        /// The tree shown; the design view keeps it in step with the project.
        /// </summary>
        public TreeView Tree { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PopUpTreeView(ISObject root)
        {
            throw new NotImplementedException();
        }
    }
}
