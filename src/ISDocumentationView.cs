/*
 * Shows the project's documentation items as a tree on the left of a split panel and opens a
 * double-clicked document's file in a web browser on the right. Init needs to run first: it
 * subscribes to the session's node events, builds the image list and fills the tree from the
 * documentation root. Node events are filtered to objects under that root and then marshalled with
 * BeginInvoke, so AddItem, UpdateItem and DeleteItem run on the GUI thread. Each tree node's Tag
 * holds its ISObject, and FindTreeNode, the item methods and the double-click handler all rely on
 * that link.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISTree;
using CaldaVan.ProductImages;

namespace CaldaVan.DesktopClient
{
    public class ISDocumentationView : Panel, IClientView
    {
        /// <summary>
        /// Used with BeginInvoke to queue the matching method onto the thread that owns the
        /// controls.
        /// </summary>
        public delegate void FillTreeDelegate(TreeNode treeNode, ISObject treeObject, bool clearTree);
        public delegate void AddItemDelegate(ISObject added);
        public delegate void UpdateItemDelegate(ISObject updated);
        public delegate void DeleteItemDelegate(ISObject deleted);

        /// <summary>
        /// Once the user drags the splitter this stays true, so size changes no longer reset the
        /// splitter position; Init sets it back to false.
        /// </summary>
        private bool splitContainerUserResize;
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer;
        private TreeView tree;
        private WebBrowser webBrowser;
        public SessionInfo Session { get; set; }
        public ISDesignView DesignView { get; set; }
        public ISLiveView LiveView { get; set; }
        public System.EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        private ImageList ImageList { get; set; }
        private StringCollection ImageNames
        {
            get { return ImageList.Images.Keys; }
        }

        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        public ISDocumentationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Session has to be set before its events are hooked, and the image list has to be built
        /// before FillTree, because FillTree asks for image indexes from it.
        /// </summary>
        public void Init(SessionInfo session,
                         ISLiveView liveView,
                         ISDesignView designView,
                         System.EventHandler<LogMessageArgs> outputDebugHandler)
        {
            Session = session;
            DesignView = designView;
            LiveView = liveView;
            OutputDebugHandler = outputDebugHandler;

            Session.NodeAdded += OnNodeAdded;
            Session.NodeChanged += OnNodeChanged;
            Session.NodeDeleting += OnNodeDeleting;
            Session.NodeDeleted += OnNodeDeleted;

            ImageList = new ImageList();
            Loader.BuildTreeImageList(ImageList);
            tree.ImageList = ImageList;

            splitContainerUserResize = false;

            // Only the first top-level child clears the tree. For three children, the first clears
            // and adds, and the next two only append. With no children the old nodes are left in
            // place.
            bool clearTree = true;
            foreach (ISObject child in Session.Project.Root_Documentation)
            {
                FillTree(null, child, clearTree);
                clearTree = false;
            }
        }

        public bool ViewChangeAllowed()
        {
            return true;
        }

        public void OnLogoff()
        {
        }

        /// <summary>
        /// Builds the subtree depth first: it adds this object's node under treeNode, or at the top
        /// level when treeNode is null, and then recurses into every child.
        /// </summary>
        public void FillTree(TreeNode treeNode, ISObject treeObject, bool clearTree)
        {
            if (clearTree)
            {
                tree.Nodes.Clear();
            }

            var node = new TreeNode(treeObject.Name);
            node.ImageIndex = Loader.GetImageIndex(ImageList, treeObject, treeObject.ImageKey, false, false);
            node.SelectedImageIndex = Loader.GetImageIndex(ImageList, treeObject, treeObject.SelectedImageKey, false, true);
            node.Tag = treeObject;
            if (treeNode == null)
            {
                tree.Nodes.Add(node);
            }
            else
            {
                treeNode.Nodes.Add(node);
            }

            foreach (ISObject child in treeObject)
            {
                FillTree(node, child, false);
            }
        }

        public void OnFillTree(object sender, TreeNode treeNode, ISObject treeObject, bool clearTree)
        {
            // Returns at once; FillTree runs later on the tree's thread.
            tree.BeginInvoke(new FillTreeDelegate(FillTree), treeNode, treeObject, clearTree);
        }

        // Needs to run on sim or GUI thread, not on ClientManager thread.
        public TreeNode FindTreeNode(ISObject target, TreeNode node = null)
        {
            // Matching compares the Tag reference with target. A null node means the search starts
            // from the top-level nodes, and the first match in depth-first order is returned.
            if (node != null && node.Tag == target)
            {
                return node;
            }

            TreeNodeCollection nodes = null;

            if (node == null)
            {
                nodes = tree.Nodes;
            }
            else
            {
                nodes = node.Nodes;
            }

            foreach (TreeNode child in nodes)
            {
                TreeNode found = FindTreeNode(target, child);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        // Runs on GUI thread.
        public void AddItem(ISObject added)
        {
            // Looks up the parent's node, not the item's own. An item of the documentation root
            // goes at the top of the tree, whose root is not shown; any other parent not shown in
            // the tree drops the add. The item's whole subtree is built under its node.
            TreeNode node = FindTreeNode(added.Parent);
            if (node != null || added.Parent == Session.Project.Root_Documentation)
            {
                FillTree(node, added, false);
            }
        }

        // Runs on GUI thread.
        public void UpdateItem(ISObject updated)
        {
            // Only the label changes; the image indexes set when the node was built stay as they
            // are.
            TreeNode node = FindTreeNode(updated);
            if (node != null)
            {
                node.Text = updated.Name;
            }
        }

        // Runs on GUI thread.
        public void DeleteItem(ISObject deleted)
        {
            TreeNode node = FindTreeNode(deleted);
            if (node != null)
            {
                // Remove takes the node's whole subtree out of the tree along with it.
                node.Remove();
            }
        }

        /// <summary>
        /// Only objects under the documentation root are passed on; the tree change itself is
        /// queued to the GUI thread.
        /// </summary>
        public void OnNodeAdded(object sender, RefreshArgs args)
        {
            ISObject added = Session.Project.FindNodeByID(args.ObjectID);

            // The event occurring on some other client causes added to be null.
            // Therefore, we use the stored ObjectID to find the specific object.
            if (added.HasParent(Session.Project.Root_Documentation))
            {
                BeginInvoke(new AddItemDelegate(AddItem), new object[] {added});
            }
        }

        public void OnNodeChanged(object sender, RefreshArgs args)
        {
            ISObject updated = Session.Project.FindNodeByID(args.ObjectID);
            if (updated.HasParent(Session.Project.Root_Documentation))
            {
                BeginInvoke(new UpdateItemDelegate(UpdateItem), new object[] {updated});
            }
        }

        /// <summary>
        /// Tree nodes are removed on this deleting event; OnNodeDeleted does nothing.
        /// </summary>
        public void OnNodeDeleting(object sender, RefreshArgs args)
        {
            ISObject deleted = Session.Project.FindNodeByID(args.ObjectID);
            if (deleted.HasParent(Session.Project.Root_Documentation))
            {
                BeginInvoke(new DeleteItemDelegate(DeleteItem), new object[] {deleted});
            }
        }

        public void OnNodeDeleted(object sender, RefreshArgs args)
        {
        }

        /// <summary>
        /// The split container is not docked, so it is resized here to fill the panel.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            splitContainer.Size = new Size(Width, Height);
        }

        /// <summary>
        /// Until the user has moved the splitter, every size change puts the splitter back at 250
        /// pixels from the left.
        /// </summary>
        private void SplitContainerSizeChanged(object sender, EventArgs e)
        {
            if (!splitContainerUserResize)
            {
                splitContainer.SplitterDistance = 250;
            }
        }

        private void SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            splitContainerUserResize = true;
        }

        /// <summary>
        /// Only ISDocument nodes react. The session's access check comes first, and then the file
        /// path it resolves is loaded into the browser as a Uri.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            var selectedObject = tree.SelectedNode == null ? null : tree.SelectedNode.Tag as ISObject;
            if (selectedObject != null && selectedObject is ISDocument)
            {
                if (!Session.HasAccess(selectedObject))
                {
                    MessageBox.Show(DesktopClientForm.MainForm, "Access Denied");
                    return;
                }

                string path = Session.FilePath(selectedObject);
                if (path != null)
                {
                    Uri uri = new Uri(path);
                    webBrowser.Url = uri;
                }
                else
                {
                    MessageBox.Show(DesktopClientForm.MainForm, "Could not load documentation file");
                }
            }
        }

        public void OnLeaveView()
        {
        }

        public void OnEnterView()
        {
        }

        /// <summary>
        /// Disposes the designer container, if there is one, before the base panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while the split container, tree and browser are created and
        /// wired, and it is resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer = new SplitContainer();
            tree = new TreeView();
            webBrowser = new WebBrowser();

            ((System.ComponentModel.ISupportInitialize) (splitContainer)).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();

            // 
            // splitContainer
            // 
            splitContainer.Location = new Point(0, 0);
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(tree);
            splitContainer.Panel2.Controls.Add(webBrowser);
            splitContainer.Size = new Size(150, 100);
            splitContainer.TabIndex = 0;
            splitContainer.SplitterMoving += new SplitterCancelEventHandler(SplitterMoving);
            splitContainer.SizeChanged += SplitContainerSizeChanged;
            // 
            // tree
            // 
            tree.Dock = DockStyle.Fill;
            tree.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            tree.Location = new Point(0, 0);
            tree.Name = "tree";
            tree.Size = new Size(50, 100);
            tree.TabIndex = 0;
            tree.DoubleClick += OnDoubleClick;
            // 
            // webBrowser
            // 
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Location = new Point(0, 0);
            webBrowser.MinimumSize = new Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new Size(96, 100);
            webBrowser.TabIndex = 0;

            // 
            // ISDocumentationView
            // 
            BackColor = SystemColors.ActiveCaption;
            Controls.Add(splitContainer);
            Dock = DockStyle.Fill;
            Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            SizeChanged += OnSizeChanged;

            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
