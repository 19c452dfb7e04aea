using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A separate window with the project tree below one node, opened from the design view. Its
    /// tree uses the design view's icons, handlers and context menu; the design view keeps it in
    /// step with the project while it is in PopUpTreeViews.
    /// </summary>
    public class PopUpTreeView : Form
    {
        /// <summary>
        /// The tree shown; the design view keeps it in step with the project.
        /// </summary>
        public TreeView Tree { get; private set; }

        /// <summary>
        /// The design view that opened the window.
        /// </summary>
        public ISDesignView DesignView { get; private set; }

        /// <summary>
        /// Constructor: the tree of root and the nodes under it.
        /// </summary>
        public PopUpTreeView(ISObject root)
        {
            this.DesignView = DesktopClientForm.MainForm.DesignView;
            this.Text = root.ValueName;
            this.ClientSize = new Size(300, 480);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;

            this.Tree = new TreeView();
            this.Tree.Dock = DockStyle.Fill;
            this.Tree.HideSelection = false;
            this.Tree.ImageList = this.DesignView.ImageList;
            this.Tree.AllowDrop = true;
            this.Tree.AfterCollapse += this.DesignView.tree_AfterCollapse;
            this.Tree.AfterExpand += this.DesignView.tree_AfterExpand;
            this.Tree.BeforeExpand += this.DesignView.tree_BeforeExpand;
            this.Tree.MouseDown += this.DesignView.tree_MouseDown;
            this.Tree.MouseUp += this.DesignView.tree_MouseUp;
            this.Tree.MouseMove += this.DesignView.tree_MouseMove;
            this.Tree.DoubleClick += this.DesignView.tree_DoubleClick;
            this.Tree.DragEnter += this.DesignView.tree_DragEnter;
            this.Tree.DragOver += this.DesignView.tree_DragOver;
            this.Tree.DragDrop += this.DesignView.tree_DragDrop;
            this.Tree.ContextMenuStrip = this.DesignView.contextMenuStrip;
            this.Controls.Add(this.Tree);

            this.DesignView.FillTree(this.Tree, null, root, true);
            if (this.Tree.Nodes.Count > 0)
            {
                this.Tree.Nodes[0].Expand();
            }
        }

        /// <summary>
        /// Stops the design view from updating the closed window.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.DesignView.PopUpTreeViews.Remove(this);
            base.OnFormClosed(e);
        }
    }
}
