/*
 * A WinForms panel that lists the project's report subtree in a TreeView on the left and renders a
 * chosen report in the embedded ReportViewer on the right. Init stores the session and sibling
 * views, subscribes to session node and data events, builds the tree images and fills the tree
 * from the children of the reports root. Node added, changed and deleting events are filtered to
 * that subtree and queued onto the UI thread with BeginInvoke, where tree nodes are located by
 * comparing their Tag with the project object. Every ReportData created here, for the embedded
 * viewer, a popup or a print, is kept in Reports so that database results carrying its ID can be
 * routed back to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.CommonUtil;
using CaldaVan.ISTree;
using CaldaVan.ClientManager;
using CaldaVan.ProductImages;
using Microsoft.Reporting.WinForms;

namespace CaldaVan.DesktopClient
{
    public class ISReportsView: Panel, IClientView
    {
        /// <summary>
        /// Set once the user drags the splitter. Until then, every size change of the split
        /// container resets the tree pane to 250 pixels.
        /// </summary>
        bool splitContainerUserResize;
        private IContainer components;
        private SplitContainer splitContainer;
        private TreeView tree;
        private ReportViewer reportViewer;

        public SessionInfo Session { get; set; }

        public ISDesignView DesignView { get; set; }

        public ISLiveView LiveView { get; set; }

        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        ImageList ImageList { get; set; }

        StringCollection ImageNames { get { return ImageList.Images.Keys; } }

        /// <summary>
        /// The report currently shown in the embedded viewer. Reports holds it together with popup
        /// and print instances, and is the list OnDBTableData searches.
        /// </summary>
        public ReportData ReportData { get; set; }

        public List<ReportData> Reports { get; set; }

        public new bool Visible
        {
            get { return base.Visible; }

            set { base.Visible = value; }
        }

        public ISReportsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the view is used, because it creates Reports and the image list that
        /// FillTree and the event handlers depend on.
        /// </summary>
        public void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            this.Session = session;
            this.DesignView = designView;
            this.LiveView = liveView;
            this.OutputDebugHandler = outputDebugHandler;

            this.Reports = new List<ReportData>();

            Session.NodeAdded += new EventHandler<RefreshArgs>(OnNodeAdded);
            Session.NodeChanged += new EventHandler<RefreshArgs>(OnNodeChanged);
            Session.NodeDeleting += new EventHandler<RefreshArgs>(OnNodeDeleting);
            Session.NodeDeleted += new EventHandler<RefreshArgs>(OnNodeDeleted);

            Session.DBTableData += new EventHandler<DBTableArgs>(OnDBTableData);
            Session.Report += new EventHandler<ReportArgs>(OnReport);

            this.ImageList = new ImageList();
            Loader.BuildTreeImageList(ImageList);
            this.tree.ImageList = ImageList;

            splitContainerUserResize = false;
            // Only the first top-level child clears the tree and later ones append, so calling
            // Init again rebuilds the roots instead of duplicating them. With an empty reports
            // root, nothing is cleared.
            bool rebuildTree = true;
            foreach (ISObject child in Session.Project.Root_Reports)
            {
                FillTree(null, child, rebuildTree);
                rebuildTree = false;
            }
        }

        public bool ViewChangeAllowed()
        {
            return true;
        }

        public void OnLogoff()
        {
            // Only the embedded viewer is reset here. The tree and Reports are left as they are.
            reportViewer.Reset();
        }

        public delegate void FillTreeDelegate(TreeNode treeNode, ISObject treeObject, bool clearTree);
        /// <summary>
        /// Adds a node for treeObject under treeNode, or at the top level when treeNode is null,
        /// then recurses into each child with clearTree false so that only the outermost call can
        /// clear. Tag keeps the ISObject for FindTreeNode and OnDoubleClick.
        /// </summary>
        public void FillTree(TreeNode treeNode, ISObject treeObject, bool clearTree)
        {
            if (clearTree) tree.Nodes.Clear();
            TreeNode child = new TreeNode(treeObject.Name);
            child.ImageIndex = Loader.GetImageIndex(ImageList, treeObject, treeObject.ImageKey, false, false);
            child.SelectedImageIndex = Loader.GetImageIndex(ImageList, treeObject, treeObject.SelectedImageKey, false, true);
            child.Tag = treeObject;
            if (treeNode == null)
                tree.Nodes.Add(child);
            else
                treeNode.Nodes.Add(child);
            foreach (ISObject subObject in treeObject)
                FillTree(child, subObject, false);
        }

        public void OnFillTree(Object sender, TreeNode treeNode, ISObject treeObject, bool clearTree)
        {
            // Queues FillTree on the tree's UI thread so it can be requested from another thread.
            // It returns before the tree has changed.
            this.tree.BeginInvoke(new FillTreeDelegate(FillTree), new object[] { treeNode, treeObject, clearTree });
        }

        /// <summary>
        /// Depth-first search that matches Tag by reference. With a null start it tries each
        /// top-level node and returns the first hit. Otherwise it checks the node itself and then
        /// its descendants, returning null when nothing matches.
        /// </summary>
        public TreeNode FindTreeNode(TreeNode treeNode, ISObject obj)
        {
            if (treeNode == null)
            {
                foreach (TreeNode child in tree.Nodes)
                {
                    TreeNode n = FindTreeNode(child, obj);
                    if (n != null) return n;
                }
            }
            // Reached with a null treeNode only after no top-level subtree matched.
            if (treeNode == null) return null;
            if (treeNode.Tag == obj) return treeNode;
            foreach (TreeNode child in treeNode.Nodes)
            {
                TreeNode n = FindTreeNode(child, obj);
                if (n != null) return n;
            }
            return null;
        }

        public delegate void AddItemDelegate(ISObject added);
        public void AddItem(ISObject added)
        {
            // Items directly under the reports root are top-level nodes; items whose parent is
            // not already in the tree are ignored.
            TreeNode parentNode = FindTreeNode(null, added.Parent);
            // The reports root has no tree node of its own, because Init adds only its children.
            // Its direct children therefore need the second test and go in at the top level with a
            // null parent.
            if (parentNode != null || added.Parent == Session.Project.Root_Reports)
                FillTree(parentNode, added, false);
        }

        public delegate void UpdateItemDelegate(ISObject updated);
        public void UpdateItem(ISObject updated)
        {
            TreeNode treeNode = FindTreeNode(null, updated);
            if (treeNode != null)
            {
                // Only the label is refreshed. The node's images and children stay as they were.
                treeNode.Text = updated.Name;
            }
        }

        public delegate void DeleteItemDelegate(ISObject deleted);
        public void DeleteItem(ISObject deleted)
        {
            TreeNode treeNode = FindTreeNode(null, deleted);
            if (treeNode != null)
            {
                // Top-level nodes have no Parent and must be removed from the TreeView's own
                // collection.
                if (treeNode.Parent != null)
                    treeNode.Parent.Nodes.Remove(treeNode);
                else
                    tree.Nodes.Remove(treeNode);
            }
        }

        public void OnNodeAdded(Object sender, RefreshArgs args)
        {
            // The node handlers resolve the ID, drop anything outside the reports subtree, and
            // queue the tree change on the UI thread. Removal is acted on in NodeDeleting, before
            // the node is gone, so NodeDeleted is left empty.
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (!node.HasParent(Session.Project.Root_Reports, false))
                return;
            this.BeginInvoke(new AddItemDelegate(AddItem), new object[] { node });
        }

        public void OnNodeChanged(Object sender, RefreshArgs args)
        {
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (!node.HasParent(Session.Project.Root_Reports, false))
                return;
            this.BeginInvoke(new UpdateItemDelegate(UpdateItem), new object[] { node });
        }

        public void OnNodeDeleting(Object sender, RefreshArgs args)
        {
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (!node.HasParent(Session.Project.Root_Reports, false))
                return;
            this.BeginInvoke(new DeleteItemDelegate(DeleteItem), new object[] { node });
        }

        public void OnNodeDeleted(Object sender, RefreshArgs args)
        {
        }

        public void OnDBTableData(Object sender, DBTableArgs args)
        {
            // Query IDs have the form "Reports:<item>:<guid>". Substring(8) skips the
            // eight-character prefix, and the last colon splits off the GUID, so the item may
            // contain colons: "Reports:a:b:<guid>" gives item "a:b". Guid.Parse throws on a
            // malformed tail. Every ReportData whose ID matches receives the table.
            if (args.QueryID != null && args.QueryID.StartsWith("Reports:"))
            {
                int index = args.QueryID.LastIndexOf(':');
                string item = args.QueryID.Substring(8, index - 8);
                Guid id = Guid.Parse(args.QueryID.Substring(index + 1));
                foreach (ReportData reportData in Reports)
                {
                    if (reportData.ID == id)
                    {
                        reportData.DBTableData(item, args);
                    }
                }
            }
        }

        public delegate void OnShowReportDelegate(ISReport report);
        /// <summary>
        /// A view request opens a popup through the UI thread. A print request instead builds a
        /// ReportData on a new off-screen ReportViewer in local processing mode, passing true, and
        /// keeps it in Reports so its query results reach it.
        /// </summary>
        public void OnReport(Object sender, ReportArgs e)
        {
            ISReport report = Session.Project.FindNode<ISReport>(e.ReportID);
            if (!e.Print)
                this.BeginInvoke(new OnShowReportDelegate(OnShowReport), new object[] { report });
            else
            {
                ReportViewer viewer = new ReportViewer();
                viewer.ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Local;
                ReportData reportData = new ReportData(this.Session, this, report, viewer, true);
                this.Reports.Add(reportData);
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // The split container is not docked, so it is sized by hand to fill this panel.
            splitContainer.Size = new Size(this.Width, this.Height);
        }

        void SplitContainerSizeChanged(object sender, EventArgs e)
        {
            if (!splitContainerUserResize)
                splitContainer.SplitterDistance = 250;
        }

        void SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            splitContainerUserResize = true;
        }

        void OnDoubleClick(object sender, EventArgs e)
        {
            if (this.tree.SelectedNode == null)
                return;
            ISObject gotoObj = this.tree.SelectedNode.Tag as ISObject;

            if (gotoObj == null)
                return;

            // The access check runs before the node type is looked at, so folders are refused the
            // same way as reports.
            if (!this.Session.HasAccess(gotoObj))
            {
                MessageBox.Show(DesktopClientForm.MainForm, "Access Denied");
                return;
            }

            if (gotoObj is ISReport)
            {
                // The previous embedded report is dropped from Reports so it stops receiving query
                // results. The new ReportData reuses the same embedded reportViewer.
                if (this.ReportData != null)
                    this.Reports.Remove(this.ReportData);

                this.Reports.Add(this.ReportData = new ReportData(this.Session, this, gotoObj as ISReport, this.reportViewer, false));
            }
        }

        void OnReportRefresh(Object sender, CancelEventArgs e)
        {
            this.ReportData.OnReportRefresh(sender, e);
        }

        public void OnShowReport(ISReport report)
        {
            // The popup's ReportData joins Reports so OnDBTableData can route its results, and the
            // popup is shown with this panel as owner.
            PopUpReport popupReport = new PopUpReport(this.Session, report);
            this.Reports.Add(popupReport.ReportData);
            popupReport.Show(this);
        }

        public void OnLeaveView()
        {
        }

        public void OnEnterView()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tree = new System.Windows.Forms.TreeView();
            this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tree);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.reportViewer);
            this.splitContainer.Size = new System.Drawing.Size(150, 100);
            this.splitContainer.TabIndex = 0;
            this.splitContainer.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.SplitterMoving);
            this.splitContainer.SizeChanged += new System.EventHandler(this.SplitContainerSizeChanged);
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(50, 100);
            this.tree.TabIndex = 0;
            this.tree.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // reportViewer
            // 
            this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer.DocumentMapWidth = 94;
            this.reportViewer.Location = new System.Drawing.Point(0, 0);
            this.reportViewer.Name = "reportViewer";
            this.reportViewer.Size = new System.Drawing.Size(96, 100);
            this.reportViewer.TabIndex = 0;
            this.reportViewer.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;
            this.reportViewer.ReportRefresh += new System.ComponentModel.CancelEventHandler(this.OnReportRefresh);
            // 
            // ISReportsView
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.splitContainer);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
