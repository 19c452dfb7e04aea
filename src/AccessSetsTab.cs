using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using CaldaVan.ISTree;
using CaldaVan.ISMessaging;
using CaldaVan.CommonUtil;
using CaldaVan.ClientManager;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.DesktopClient {
  public class AccessSetsTab : TabPage, IAccessManagementPage {
    private System.ComponentModel.IContainer components = null;
    private TreeView AccessSetsTree;
    private TreeView AccessEntriesTree;
    private Button DownloadAccessEntriesButton;
    private FlowLayoutPanel panel;
    private GroupBox accessEntriesGroup;
    private FlowLayoutPanel accessEntriesPanel;
    private FlowLayoutPanel accessEntriesButtonPanel;
    private Button deleteAccessEntryButton;
    private Button editAccessEntryButton;
    private Button addAccessEntryButton;
    private GroupBox accessSetsGroup;
    private FlowLayoutPanel accessSetsPanel;
    private FlowLayoutPanel accessSetButtonPanel;
    private Button deleteAccessSetButton;
    private Button editAccessSetButton;
    private Button addAccessSetButton;
    private Button downloadAssignedCardsButton;

    public SessionInfo Session { get; set; }

    public ISDesignView DesignView { get; set; }

    public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

    public List<AccessSetForm> AccessSetForms { get; set; }

    private bool IsDragging { get; set; }

    public ISDatabase Database { get; set; }

    public bool ReloadAccessEntries { get; set; }

    /// <summary>
    /// Access entries are loaded here, but the access sets tree starts empty and is filled on the
    /// first Enter, when its count differs from the view's list. DesignView stays null until Init
    /// is called, and the add, edit and delete entry handlers use it.
    /// </summary>
    public AccessSetsTab(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler) : base("Access Sets") {
      this.InitializeComponent();
      this.Session = session;

      this.OutputDebugHandler = outputDebugHandler;

      this.Database = this.Session.Project.MainDatabase;
      this.AccessSetForms = new List<AccessSetForm>();
      this.IsDragging = false;

      this.LoadAccessEntries();
      this.UpdateDownloadButton();
      this.EnableControls();
    }

    public void Init(ISDesignView designView, SessionInfo session) {
      this.DesignView = designView;
      this.Session = session;
    }

    public void OnLogoff() {}

    /// <summary>
    /// Rebuilds the sets tree only when it has drifted from the view's list: a different count, a
    /// node whose set is no longer listed, or a renamed set. Changes to a set's entries alone do
    /// not trigger a rebuild here.
    /// </summary>
    private void OnEnter(object sender, EventArgs e) {
      var accessSets = DesktopClientForm.MainForm.AccessManagementView.AccessSets;
      bool refresh = !(this.AccessSetsTree.Nodes.Count == accessSets.Count);
      lock (this.AccessSetsTree.Nodes) {
        foreach (TreeNode node in this.AccessSetsTree.Nodes) {
          if (!accessSets.Contains(node.Tag as AccessSet)) {
            refresh = true;
          } else {
            refresh |= node.Text != ((AccessSet)node.Tag).Name;
          }
        }
      }

      if (refresh) {
        this.LoadAccessSets(DesktopClientForm.MainForm.AccessManagementView.AccessSets);
      }
    }

    /// <summary>
    /// Downloads only RTUs the session can reach through site, area and RTU access and that are
    /// flagged as needing it. When none qualify, the user is told instead.
    /// </summary>
    private void OnDownloadAccessEntries(object sender, EventArgs e) {
      int count = 0;

      foreach (ISSite site in this.Session.Project.Root_SystemLayout) {
        if (this.Session.HasAccess(site)) {
          foreach (ISArea subsystem in site) {
            if (this.Session.HasAccess(subsystem)) {
              foreach (ISRTU rtu in subsystem) {
                if (this.Session.HasAccess(rtu) && rtu.DownloadAccessEntriesRequired) {
                  this.Session.Download(rtu, DownloadType.AccessEntries);
                  count++;
                }
              }
            }
          }
        }
      }

      if (count == 0) {
        MessageBox.Show(DesktopClientForm.MainForm, "No changes detected. To download all Access Entries, please go to the Panel.");
      }
    }

    public TreeNode CreateAccessSetNode(AccessSet accessSet) {
      var node = new TreeNode();
      node.Text = accessSet.Name;
      node.Tag = accessSet;

      // One child per entry, each tagged with its ISObject, so renames and updates can find it by
      // tag later.
      foreach (ISObject obj in accessSet.AccessEntries) {
        var objNode = new TreeNode();
        objNode.Text = obj.Name;
        objNode.Tag = obj;

        lock (node.Nodes) {
          node.Nodes.Add(objNode);
        }
      }

      return node;
    }

    internal void LoadAccessSets(List<AccessSet> accessSets) {
      lock (this.AccessSetsTree.Nodes) {
        this.AccessSetsTree.Nodes.Clear();
        foreach (AccessSet accessSet in accessSets) {
          // Sets above the session's user level are left out, so every later lookup in this tree
          // only ever sees permitted sets.
          if (this.Session.HasAccess(accessSet.UserLevel)) {
            this.AccessSetsTree.Nodes.Add(this.CreateAccessSetNode(accessSet));
          }
        }
        this.AccessSetsTree.Sort();
      }
    }

    private delegate void LoadAccessEntriesDelegate();
    /// <summary>
    /// Builds site, area, RTU and entry levels. Only RTUs that are access panels with an
    /// AccessEntryParent get a node, and their children are that parent's entries.
    /// </summary>
    private void LoadAccessEntries() {

      this.AccessEntriesTree.Nodes.Clear();
      foreach (ISObject site in this.Session.Project.Root_SystemLayout) {
        if (this.Session.HasAccess(site)) {
          var siteNode = new TreeNode();
          siteNode.Text = site.Name;
          siteNode.Tag = site;
          siteNode.Expand();

          this.AccessEntriesTree.Nodes.Add(siteNode);


          foreach (ISObject area in site) {
            if (this.Session.HasAccess(area)) {

              var areaNode = new TreeNode();
              areaNode.Text = area.Name;
              areaNode.Tag = area;
              areaNode.Expand();

              siteNode.Nodes.Add(areaNode);

              foreach (ISRTU rtu in area) {
                if (this.Session.HasAccess(rtu) && rtu is ISAccessPanelRTU) {
                  var parent = ((ISAccessPanelRTU)rtu).AccessEntryParent;
                  if (parent != null) {
                    var rtuNode = new TreeNode();
                    rtuNode.Text = rtu.Name;
                    rtuNode.Tag = rtu;
                    rtuNode.Expand();

                    areaNode.Nodes.Add(rtuNode);

                    foreach (ISObject obj in parent) {
                      if (this.Session.HasAccess(obj)) {
                        var entryNode = new TreeNode();
                        entryNode.Text = obj.Name;
                        entryNode.Tag = obj;

                        rtuNode.Nodes.Add(entryNode);
                      }
                    }
                  }
                }
              }

              // Remove areas that do not have any RTUs
              if (areaNode.Nodes.Count == 0) {
                siteNode.Nodes.Remove(areaNode);
              }
            }
          }

          // Remove sites that do not have any areas
          if (siteNode.Nodes.Count == 0) {
            this.AccessEntriesTree.Nodes.Remove(siteNode);
          }
        }
      }

      // Flattens single-root levels. For example, one site holding one area makes that area's RTUs
      // the roots. This stops once there are zero or several roots, or the only root is an RTU. It
      // runs before the access groups root is added, so that root is never collapsed.
      while (this.AccessEntriesTree.Nodes.Count == 1 && !((ISObject)this.AccessEntriesTree.Nodes[0].Tag is ISRTU)) {
        TreeNode siteNode = this.AccessEntriesTree.Nodes[0];
        this.AccessEntriesTree.Nodes.RemoveAt(0);
        foreach (TreeNode areaNode in siteNode.Nodes) {
          this.AccessEntriesTree.Nodes.Add(areaNode);
        }
      }

      if (this.Session.Project.HasAccessGroups()) {
        var root_AccessGroupNode = new TreeNode();
        root_AccessGroupNode.Text = this.Session.Project.Root_AccessGroups.Name;
        root_AccessGroupNode.Tag = this.Session.Project.Root_AccessGroups;
        root_AccessGroupNode.Expand();

        foreach (ISAccessGroup accessGroup in this.Session.Project.Root_AccessGroups) {
          if (this.Session.HasAccess(accessGroup)) {
            var groupNode = new TreeNode();
            groupNode.Text = accessGroup.Name;
            groupNode.Tag = accessGroup;

            root_AccessGroupNode.Nodes.Add(groupNode);
          }
        }
        this.AccessEntriesTree.Nodes.Add(root_AccessGroupNode);
      }
    }

    public void EnableControls() {
      TreeNode treeNode = this.AccessEntriesTree.SelectedNode;
      // Edit and delete apply only to entry nodes. Add applies to RTU and group-level nodes, never
      // to sites, areas or entries.
      this.editAccessEntryButton.Enabled = treeNode != null && ((ISObject)treeNode.Tag).IsAccessEntry;
      this.deleteAccessEntryButton.Enabled = treeNode != null && ((ISObject)treeNode.Tag).IsAccessEntry;
      this.addAccessEntryButton.Enabled = treeNode != null && !((ISObject)treeNode.Tag).IsAccessEntry && !(treeNode.Tag is ISSite) && !(treeNode.Tag is ISArea);

    }

    public delegate void UpdateDownloadButtonDelegate();
    public void UpdateDownloadButton() {
      bool downloadRequired = false;

      // Unlike the download handler, this scans every RTU without checking session access.
      foreach (ISObject site in this.Session.Project.Root_SystemLayout) {
        foreach (ISObject area in site) {
          foreach (ISRTU rtu in area) {
            downloadRequired |= rtu.DownloadAccessEntriesRequired;
          }
        }
      }

      PropertiesForm.SetButtonColor(this.DownloadAccessEntriesButton, downloadRequired ? Color.Salmon : SystemColors.ButtonFace);
    }

    private void OnAddAccessEntry(object sender, EventArgs args) {
      var treeNode = this.AccessEntriesTree.SelectedNode;
      if (treeNode != null && !(treeNode.Tag is ISSite) && !(treeNode.Tag is ISArea)) {
        ISObject parent = treeNode.Tag as ISObject;
        // An RTU node stands in for its AccessEntryParent, so new entries are created under that
        // parent, not under the RTU itself.
        if (treeNode.Tag is ISAccessPanelRTU) {
          parent = ((ISAccessPanelRTU)treeNode.Tag).AccessEntryParent;
        }

        this.DesignView.AddAndEditParent = parent;
        Session.AddNode(parent.ID, null, 0, 1);
      }
    }

    private void OnEditAccessEntry(object sender, EventArgs args) {
      if (this.AccessEntriesTree.SelectedNode != null && ((ISObject)this.AccessEntriesTree.SelectedNode.Tag).IsAccessEntry) {
        DesignView.OnEditProperties(this.AccessEntriesTree.SelectedNode.Tag as ISObject);
      }
    }

    private void OnDeleteAccessEntry(object sender, EventArgs args) {
      if (this.AccessEntriesTree.SelectedNode != null) {
        ISObject obj = this.AccessEntriesTree.SelectedNode.Tag as ISObject;
        // RTU and placeholder nodes are never deleted from this tab.
        if (obj == null || obj is ISPlaceholder || obj is ISRTU) {
          return;
        }

        DesignView.OnDeleteNode(obj);
      }
    }

    // RECURSIVE
    public TreeNode FindAccessEntryNode(TreeNode node, ISObject find) {
      if (node != null) {
        if (node.Tag == find) {
          return node;
        }

        if (node.Tag is ISAccessPanelRTU && ((ISAccessPanelRTU)node.Tag).AccessEntryParent == find) {
          return node;
        }

        foreach (TreeNode child in node.Nodes) {
          TreeNode found = FindAccessEntryNode(child, find);
          if (found != null) {
            return found;
          }
        }
      } else {
        foreach (TreeNode child in this.AccessEntriesTree.Nodes) {
          TreeNode found = FindAccessEntryNode(child, find);
          if (found != null) {
            return found;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Tree changes are posted with BeginInvoke so they run on the control's own thread. A new site
    /// forces a full rebuild. Other objects are appended under their visible parent, except
    /// access-panel RTUs without an entry parent. Areas and RTUs without a visible parent trigger a
    /// rebuild, because pruning may have hidden their ancestors. Anything else without a visible
    /// parent is ignored.
    /// </summary>
    public void OnNodeAdded(uint objectID) {
      ISObject obj = Session.Project.FindNodeByID(objectID);

      if (obj == null || !this.Session.HasAccess(obj)) {
        return;
      }

      if (obj is ISSite) {
        this.BeginInvoke(new LoadAccessEntriesDelegate(this.LoadAccessEntries), null);
        return;
      }

      TreeNode parent = FindAccessEntryNode(null, obj.Parent);
      if (parent != null && (!(obj is ISAccessPanelRTU) || ((ISAccessPanelRTU)obj).AccessEntryParent != null)) {
        this.BeginInvoke(new AddAccessEntryDelegate(this.AddAccessEntry), parent, obj);
      } else if (obj is ISArea || obj is ISAccessPanelRTU) {
        this.BeginInvoke(new LoadAccessEntriesDelegate(this.LoadAccessEntries), null);
      }
    }

    public delegate void AddAccessEntryDelegate(TreeNode parent, ISObject entry);
    public void AddAccessEntry(TreeNode parent, ISObject entry) {
      var childNode = new TreeNode();
      childNode.Text = entry.Name;
      childNode.Tag = entry;
      parent.Nodes.Add(childNode);
    }

    public void OnNodeChanged(object sender, RefreshArgs args) {
      ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
      if (obj == null) {
        return;
      }

      // An RTU change can flip DownloadAccessEntriesRequired, so the download button colour is
      // recomputed.
      if (obj is ISRTU) {
        this.BeginInvoke(new UpdateDownloadButtonDelegate(this.UpdateDownloadButton), null);
      }

      this.BeginInvoke(new ChangedAccessEntryDelegate(this.ChangedAccessEntry), null, obj);
    }

    public delegate void ChangedAccessEntryDelegate(TreeNode node, ISObject changed);
    /// <summary>
    /// A null node starts at the roots of both trees, because the same object can appear under
    /// several access sets and in the entries tree. Every node tagged with it is renamed. When the
    /// session has lost access to an entry, a full reload is queued as well.
    /// </summary>
    public void ChangedAccessEntry(TreeNode node, ISObject changed) {

      if (changed.IsAccessEntry && !this.Session.HasAccess(changed)) {
        this.BeginInvoke(new LoadAccessEntriesDelegate(this.LoadAccessEntries));
      }

      if (node == null) {
        foreach (TreeNode child in this.AccessEntriesTree.Nodes) {
          this.ChangedAccessEntry(child, changed);
        }

        foreach (TreeNode child in this.AccessSetsTree.Nodes) {
          this.ChangedAccessEntry(child, changed);
        }
      } else {
        if (node.Tag == changed) {
          node.Text = changed.Name;
          return;
        } else {
          foreach (TreeNode child in node.Nodes) {
            this.ChangedAccessEntry(child, changed);
          }
        }
      }
    }

    public void OnNodeDeleting(uint objectID) {
      ISObject obj = Session.Project.FindNodeByID(objectID);

      if (obj == null || !this.Session.HasAccess(obj)) {
        return;
      }

      // The node is looked up now, while the object still resolves, and removed later. The flag
      // set below is read and cleared by OnNodeDeleted, so each Deleting must precede its Deleted.
      TreeNode entry = FindAccessEntryNode(null, obj);
      if (entry != null) {
        this.BeginInvoke(new DeleteAccessEntryDelegate(this.DeleteAccessEntry), entry);
      }

      this.ReloadAccessEntries = obj is ISSite || obj is ISArea || obj.IsAccessEntry;
    }

    public delegate void DeleteAccessEntryDelegate(TreeNode entry);
    public void DeleteAccessEntry(TreeNode entry) {
      if (entry.Parent != null) {
        entry.Parent.Nodes.Remove(entry);
      } else {
        this.AccessEntriesTree.Nodes.Remove(entry);
      }
    }

    public void OnNodeDeleted(uint objectID) {
      if (this.ReloadAccessEntries) {
        this.BeginInvoke(new LoadAccessEntriesDelegate(this.LoadAccessEntries));
        this.ReloadAccessEntries = false;
      }
    }

    public void OnRefresh(uint objectID) {}

    private void OnAccessEntriesMouseDown(object sender, MouseEventArgs e) {
      if (e.Button == MouseButtons.Left) {
        /* Get the node underneath the mouse. */
        TreeNode node = this.AccessEntriesTree.GetNodeAt(e.X, e.Y);

        /* Set the node as the selected node. */
        if (node != null && node.Nodes.Count == 0) {
          this.AccessEntriesTree.SelectedNode = node;
          this.IsDragging = true;
        }
      }
    }

    private void OnAccessEntriesMouseMove(object sender, MouseEventArgs e) {
      if (!this.IsDragging) {
        return;
      }

      /* Move the dragged node when the left mouse button is used. */
      if (e.Button == MouseButtons.Left) {
        // The drop handler reads the entries tree's selected node, not this drag payload.
        ISObject obj = this.AccessEntriesTree.SelectedNode.Tag as ISObject;
        if (obj != null) {
          this.AccessEntriesTree.DoDragDrop(obj.ValueName, DragDropEffects.Move);
        }
      }
    }

    private void OnAccessEntriesMouseUp(object sender, MouseEventArgs e) {
      this.IsDragging = false;
    }

    private void OnAccessEntriesDragOver(object sender, DragEventArgs e) {
      e.Effect = DragDropEffects.Move;
    }

    private void OnAddAccessSet(object sender, EventArgs args) {
      var newItem = new AccessSet();
      int count = 1;

      bool duplicate = true;
      while (duplicate) {
        duplicate = false;

        // Names are compared only against sets shown in the tree. If the default name and "(1)"
        // are both taken, the loop ends at "New Access Set (2)".
        foreach (TreeNode node in this.AccessSetsTree.Nodes) {
          duplicate |= newItem.Name == ((AccessSet)node.Tag).Name;
        }

        if (!duplicate) {
          break;
        }
        newItem.Name = string.Format("New Access Set ({0})", count++);
      }

      var form = new AccessSetForm(this.Session, newItem, this);
      this.AccessSetForms.Add(form);
      form.Show(DesktopClientForm.MainForm);
    }

    private void OnEditAccessSet(object sender, EventArgs e) {
      if (this.AccessSetsTree.SelectedNode != null && this.AccessSetsTree.SelectedNode.Tag is AccessSet) {
        foreach (var form in this.AccessSetForms) {
          // Forms are matched to sets by reference, so an open editor for the selected set is
          // brought to front, not opened twice.
          if (form.AccessSet == (AccessSet)this.AccessSetsTree.SelectedNode.Tag) {
            form.Activate();
            return;
          }
        }

        var accessSetForm = new AccessSetForm(this.Session, (AccessSet)this.AccessSetsTree.SelectedNode.Tag, this);
        this.AccessSetForms.Add(accessSetForm);
        accessSetForm.Show(DesktopClientForm.MainForm);
      }
    }

    private void OnDeleteAccessSet(object sender, EventArgs args) {
      if (this.AccessSetsTree.SelectedNode != null) {
        TreeNode treeNode = this.AccessSetsTree.SelectedNode;
        // Only top-level nodes are sets; their children are entries. The tree is not changed here,
        // and the node is removed when the deletion comes back through AccessSetDeleted.
        if (treeNode.Parent == null && MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this access set?", "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes) {
          this.Session.DBDeleteRow(this.Database.ID, "AllAccessSet", new List<ColumnInfo> { new ColumnInfo("id", FieldType.Id) }, new List<object> { ((AccessSet)treeNode.Tag).ID });
        }
      }
    }
    
    private void OnAccessSetsMouseMove(object sender, MouseEventArgs e) {
      if (!this.IsDragging) {
        return;
      }

      /* Move the dragged node when the left mouse button is used. */
      if (e.Button == MouseButtons.Left) {
        ISObject obj = this.AccessEntriesTree.SelectedNode.Tag as ISObject;
        if (obj != null) {
          this.AccessSetsTree.DoDragDrop(obj.ValueName, DragDropEffects.Move);
        }
      }
    }

    private void OnAccessSetsMouseUp(object sender, MouseEventArgs e) {
      this.IsDragging = false;
    }

    private void OnAccessSetsDragOver(object sender, DragEventArgs e) {
      // Drag coordinates are in screen space, hence PointToClient. Only top-level set nodes accept
      // the drop. Elsewhere the effect stays None, so DragDrop is not raised.
      TreeNode targetNode = this.AccessSetsTree.GetNodeAt(this.AccessSetsTree.PointToClient(new Point(e.X, e.Y)));
      if (targetNode != null && targetNode.Parent == null) {
        e.Effect = DragDropEffects.Move;
      }
    }

    private void OnAccessSetsDragDrop(object sender, DragEventArgs e) {
      if (!(this.AccessEntriesTree.SelectedNode == null)) {
        TreeNode targetNode = this.AccessSetsTree.GetNodeAt(this.AccessSetsTree.PointToClient(new Point(e.X, e.Y)));

        // The entry comes from the entries tree's selection. Its ID is cast to int to match the
        // Int column.
        this.Session.DBAddRow(this.Database.ID, "AccessSetsToAccessEntries", 
          new List<ColumnInfo> { new ColumnInfo("access_set_id", FieldType.Id),  new ColumnInfo("access_entry_id", FieldType.Int) }, 
          new List<object> { ((AccessSet)targetNode.Tag).ID, (int)((ISObject)this.AccessEntriesTree.SelectedNode.Tag).ID });
      }
    }


    public void AccessSetAdded(AccessSet accessSet) {
      if (this.Session.HasAccess(accessSet.UserLevel)) {
        this.BeginInvoke(new AddAccessSetDelegate(this.AddAccessSet), accessSet);
      }
    }

    public delegate void AddAccessSetDelegate(AccessSet accessSet);
    /// <summary>
    /// No access check here; callers filter by UserLevel first.
    /// </summary>
    public void AddAccessSet(AccessSet accessSet) {
      lock (this.AccessSetsTree.Nodes) {
        this.AccessSetsTree.Nodes.Add(this.CreateAccessSetNode(accessSet));
        this.AccessSetsTree.Sort();
      }
    }

    public void AccessSetUpdated(AccessSet accessSet) {
      if (this.Session.HasAccess(accessSet.UserLevel)) {
        this.BeginInvoke(new UpdateAccessSetDelegate(this.UpdateAccessSet), accessSet);
      } else {
        // A set the session can no longer see is removed rather than updated.
        this.BeginInvoke(new DeleteAccessSetDelegate(this.DeleteAccessSet), accessSet);
      }
    }

    public delegate void UpdateAccessSetDelegate(AccessSet accessSet);
    /// <summary>
    /// Matched by ID. Removals and additions are collected during the scans and applied after them,
    /// so node.Nodes is not changed while it is being enumerated. An ID not in the tree is added as
    /// a new node; for example, a set that has just become visible.
    /// </summary>
    public void UpdateAccessSet(AccessSet accessSet) {
      var remove = new List<TreeNode>();
      var add = new List<ISObject>();

      foreach (TreeNode node in this.AccessSetsTree.Nodes) {
        var oldAccessSet = node.Tag as AccessSet;

        if (oldAccessSet.ID == accessSet.ID) {
          node.Text = accessSet.Name;

          foreach (TreeNode child in node.Nodes) {
            if (!accessSet.AccessEntries.Contains((ISObject)child.Tag)) {
              remove.Add(child);
            }
          }

          foreach (ISObject child in accessSet.AccessEntries) {
            bool found = false;
            foreach (TreeNode n in node.Nodes) {
              found |= child == (ISObject)n.Tag;
            }
            if (!found) {
              add.Add(child);
            }
          }

          foreach (TreeNode child in remove) {
            node.Nodes.Remove(child);
          }

          foreach (ISObject child in add) {
            var childNode = new TreeNode();
            childNode.Text = child.Name;
            childNode.Tag = child;
            node.Nodes.Add(childNode);
          }

          if (node == this.AccessSetsTree.SelectedNode) {
            PropertiesForm.SetButtonColor(this.downloadAssignedCardsButton, oldAccessSet.DownloadRequired ? Color.Salmon : SystemColors.ButtonFace);
          }

          return;
        }
      }

      AddAccessSet(accessSet);
    }

    public void AccessSetDeleted(AccessSet accessSet) {
      this.BeginInvoke(new DeleteAccessSetDelegate(this.DeleteAccessSet), accessSet);
    }

    public delegate void DeleteAccessSetDelegate(AccessSet accessSet);
    public void DeleteAccessSet(AccessSet accessSet) {
      lock (this.AccessSetsTree.Nodes) {
        foreach (TreeNode node in this.AccessSetsTree.Nodes) {
          if (((AccessSet)node.Tag).ID == accessSet.ID) {
            this.AccessSetsTree.Nodes.Remove(node);
            // Returns right after removing, so enumeration never continues over the changed
            // collection.
            return;
          }
        }
      }
    }

    private void OnAfterSelectAccessSetsNode(object sender, TreeViewEventArgs e) {
      var accessSet = this.AccessSetsTree.SelectedNode.Tag as AccessSet;

      if (accessSet != null) {
        // Selecting an entry child leaves the button colour unchanged.
        PropertiesForm.SetButtonColor(this.downloadAssignedCardsButton, accessSet.DownloadRequired ? Color.Salmon : SystemColors.ButtonFace);
      }
    }

    private void OnDownloadAssignedCards(object sender, EventArgs e) {
      if (this.AccessSetsTree.SelectedNode != null && this.AccessSetsTree.SelectedNode.Tag is AccessSet) {
        if (MessageBox.Show("Are you sure you want to download all cards assigned to this Access Set?", "Download Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes) {
          this.Session.DownloadAssignedCards(((AccessSet)this.AccessSetsTree.SelectedNode.Tag).ID);
        }
      }
    }

    private void OnAccessEntrySelectionChanged(object sender, TreeViewEventArgs e) {
      this.EnableControls();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.panel = new System.Windows.Forms.FlowLayoutPanel();
      this.accessEntriesGroup = new System.Windows.Forms.GroupBox();
      this.accessEntriesPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.AccessEntriesTree = new System.Windows.Forms.TreeView();
      this.accessEntriesButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.DownloadAccessEntriesButton = new System.Windows.Forms.Button();
      this.addAccessEntryButton = new System.Windows.Forms.Button();
      this.editAccessEntryButton = new System.Windows.Forms.Button();
      this.deleteAccessEntryButton = new System.Windows.Forms.Button();
      this.accessSetsGroup = new System.Windows.Forms.GroupBox();
      this.accessSetsPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.AccessSetsTree = new System.Windows.Forms.TreeView();
      this.accessSetButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.downloadAssignedCardsButton = new System.Windows.Forms.Button();
      this.addAccessSetButton = new System.Windows.Forms.Button();
      this.editAccessSetButton = new System.Windows.Forms.Button();
      this.deleteAccessSetButton = new System.Windows.Forms.Button();
      this.panel.SuspendLayout();
      this.accessEntriesGroup.SuspendLayout();
      this.accessEntriesPanel.SuspendLayout();
      this.accessEntriesButtonPanel.SuspendLayout();
      this.accessSetsGroup.SuspendLayout();
      this.accessSetsPanel.SuspendLayout();
      this.accessSetButtonPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.Controls.Add(this.accessEntriesGroup);
      this.panel.Controls.Add(this.accessSetsGroup);
      this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel.Location = new System.Drawing.Point(0, 0);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(200, 100);
      this.panel.TabIndex = 0;
      // 
      // accessEntriesGroup
      // 
      this.accessEntriesGroup.Controls.Add(this.accessEntriesPanel);
      this.accessEntriesGroup.Location = new System.Drawing.Point(3, 3);
      this.accessEntriesGroup.Name = "accessEntriesGroup";
      this.accessEntriesGroup.Size = new System.Drawing.Size(500, 400);
      this.accessEntriesGroup.TabIndex = 0;
      this.accessEntriesGroup.TabStop = false;
      this.accessEntriesGroup.Text = "Access Entries";
      // 
      // accessEntriesPanel
      // 
      this.accessEntriesPanel.Controls.Add(this.AccessEntriesTree);
      this.accessEntriesPanel.Controls.Add(this.accessEntriesButtonPanel);
      this.accessEntriesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.accessEntriesPanel.Location = new System.Drawing.Point(3, 16);
      this.accessEntriesPanel.Name = "accessEntriesPanel";
      this.accessEntriesPanel.Size = new System.Drawing.Size(494, 381);
      this.accessEntriesPanel.TabIndex = 0;
      // 
      // AccessEntriesTree
      // 
      this.AccessEntriesTree.AllowDrop = true;
      this.AccessEntriesTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.AccessEntriesTree.HideSelection = false;
      this.AccessEntriesTree.LineColor = System.Drawing.Color.Empty;
      this.AccessEntriesTree.Location = new System.Drawing.Point(3, 3);
      this.AccessEntriesTree.Name = "AccessEntriesTree";
      this.AccessEntriesTree.Size = new System.Drawing.Size(485, 342);
      this.AccessEntriesTree.TabIndex = 0;
      this.AccessEntriesTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAccessEntrySelectionChanged);      
      this.AccessEntriesTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnAccessEntriesMouseDown);
      this.AccessEntriesTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnAccessEntriesMouseMove);
      this.AccessEntriesTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnAccessEntriesMouseUp);
      this.AccessEntriesTree.DragOver += new System.Windows.Forms.DragEventHandler(this.OnAccessEntriesDragOver);
      // 
      // accessEntriesButtonPanel
      // 
      this.accessEntriesButtonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.accessEntriesButtonPanel.Controls.Add(this.DownloadAccessEntriesButton);
      this.accessEntriesButtonPanel.Controls.Add(this.addAccessEntryButton);
      this.accessEntriesButtonPanel.Controls.Add(this.editAccessEntryButton);
      this.accessEntriesButtonPanel.Controls.Add(this.deleteAccessEntryButton);
      this.accessEntriesButtonPanel.Location = new System.Drawing.Point(3, 351);
      this.accessEntriesButtonPanel.Name = "accessEntriesButtonPanel";
      this.accessEntriesButtonPanel.Size = new System.Drawing.Size(487, 30);
      this.accessEntriesButtonPanel.TabIndex = 1;
      // 
      // DownloadAccessEntriesButton
      // 
      this.DownloadAccessEntriesButton.Location = new System.Drawing.Point(0, 3);
      this.DownloadAccessEntriesButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
      this.DownloadAccessEntriesButton.Name = "DownloadAccessEntriesButton";
      this.DownloadAccessEntriesButton.Size = new System.Drawing.Size(75, 23);
      this.DownloadAccessEntriesButton.TabIndex = 3;
      this.DownloadAccessEntriesButton.Text = "Download";
      this.DownloadAccessEntriesButton.Click += new System.EventHandler(this.OnDownloadAccessEntries);
      // 
      // addAccessEntryButton
      // 
      this.addAccessEntryButton.Location = new System.Drawing.Point(246, 3);
      this.addAccessEntryButton.Margin = new System.Windows.Forms.Padding(168, 3, 3, 3);
      this.addAccessEntryButton.Name = "addAccessEntryButton";
      this.addAccessEntryButton.Size = new System.Drawing.Size(75, 23);
      this.addAccessEntryButton.TabIndex = 2;
      this.addAccessEntryButton.Text = "Add";
      this.addAccessEntryButton.Click += new System.EventHandler(this.OnAddAccessEntry);
      // 
      // editAccessEntryButton
      // 
      this.editAccessEntryButton.Location = new System.Drawing.Point(327, 3);
      this.editAccessEntryButton.Name = "editAccessEntryButton";
      this.editAccessEntryButton.Size = new System.Drawing.Size(75, 23);
      this.editAccessEntryButton.TabIndex = 1;
      this.editAccessEntryButton.Text = "Edit";
      this.editAccessEntryButton.Click += new System.EventHandler(this.OnEditAccessEntry);
      // 
      // deleteAccessEntryButton
      // 
      this.deleteAccessEntryButton.Location = new System.Drawing.Point(408, 3);
      this.deleteAccessEntryButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.deleteAccessEntryButton.Name = "deleteAccessEntryButton";
      this.deleteAccessEntryButton.Size = new System.Drawing.Size(75, 23);
      this.deleteAccessEntryButton.TabIndex = 0;
      this.deleteAccessEntryButton.Text = "Delete";
      this.deleteAccessEntryButton.Click += new System.EventHandler(this.OnDeleteAccessEntry);
      // 
      // accessSetsGroup
      // 
      this.accessSetsGroup.Controls.Add(this.accessSetsPanel);
      this.accessSetsGroup.Location = new System.Drawing.Point(3, 409);
      this.accessSetsGroup.Name = "accessSetsGroup";
      this.accessSetsGroup.Size = new System.Drawing.Size(500, 400);
      this.accessSetsGroup.TabIndex = 1;
      this.accessSetsGroup.TabStop = false;
      this.accessSetsGroup.Text = "Access Sets";
      // 
      // accessSetsPanel
      // 
      this.accessSetsPanel.Controls.Add(this.AccessSetsTree);
      this.accessSetsPanel.Controls.Add(this.accessSetButtonPanel);
      this.accessSetsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.accessSetsPanel.Location = new System.Drawing.Point(3, 16);
      this.accessSetsPanel.Name = "accessSetsPanel";
      this.accessSetsPanel.Size = new System.Drawing.Size(494, 381);
      this.accessSetsPanel.TabIndex = 0;
      // 
      // AccessSetsTree
      // 
      this.AccessSetsTree.AllowDrop = true;
      this.AccessSetsTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.AccessSetsTree.HideSelection = false;
      this.AccessSetsTree.LineColor = System.Drawing.Color.Empty;
      this.AccessSetsTree.Location = new System.Drawing.Point(3, 3);
      this.AccessSetsTree.Name = "AccessSetsTree";
      this.AccessSetsTree.Size = new System.Drawing.Size(485, 342);
      this.AccessSetsTree.TabIndex = 0;
      this.AccessSetsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectAccessSetsNode);
      this.AccessSetsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnAccessSetsMouseMove);
      this.AccessSetsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnAccessSetsMouseUp);
      this.AccessSetsTree.DragOver += new System.Windows.Forms.DragEventHandler(this.OnAccessSetsDragOver);
      this.AccessSetsTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnAccessSetsDragDrop);
      // 
      // accessSetButtonPanel
      // 
      this.accessSetButtonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.accessSetButtonPanel.Controls.Add(this.downloadAssignedCardsButton);
      this.accessSetButtonPanel.Controls.Add(this.addAccessSetButton);
      this.accessSetButtonPanel.Controls.Add(this.editAccessSetButton);
      this.accessSetButtonPanel.Controls.Add(this.deleteAccessSetButton);
      this.accessSetButtonPanel.Location = new System.Drawing.Point(3, 351);
      this.accessSetButtonPanel.Name = "accessSetButtonPanel";
      this.accessSetButtonPanel.Size = new System.Drawing.Size(487, 30);
      this.accessSetButtonPanel.TabIndex = 1;
      // 
      // downloadAssignedCardsButton
      // 
      this.downloadAssignedCardsButton.Location = new System.Drawing.Point(0, 3);
      this.downloadAssignedCardsButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
      this.downloadAssignedCardsButton.Name = "downloadAssignedCardsButton";
      this.downloadAssignedCardsButton.Size = new System.Drawing.Size(150, 23);
      this.downloadAssignedCardsButton.TabIndex = 3;
      this.downloadAssignedCardsButton.Text = "Download Assigned Cards";
      this.downloadAssignedCardsButton.Click += new System.EventHandler(this.OnDownloadAssignedCards);
      // 
      // addAccessSetButton
      // 
      this.addAccessSetButton.Location = new System.Drawing.Point(247, 3);
      this.addAccessSetButton.Margin = new System.Windows.Forms.Padding(94, 3, 3, 3);
      this.addAccessSetButton.Name = "addAccessSetButton";
      this.addAccessSetButton.Size = new System.Drawing.Size(75, 23);
      this.addAccessSetButton.TabIndex = 2;
      this.addAccessSetButton.Text = "Add";
      this.addAccessSetButton.Click += new System.EventHandler(this.OnAddAccessSet);
      // 
      // editAccessSetButton
      // 
      this.editAccessSetButton.Location = new System.Drawing.Point(328, 3);
      this.editAccessSetButton.Name = "editAccessSetButton";
      this.editAccessSetButton.Size = new System.Drawing.Size(75, 23);
      this.editAccessSetButton.TabIndex = 1;
      this.editAccessSetButton.Text = "Edit";
      this.editAccessSetButton.Click += new System.EventHandler(this.OnEditAccessSet);
      // 
      // deleteAccessSetButton
      // 
      this.deleteAccessSetButton.Location = new System.Drawing.Point(409, 3);
      this.deleteAccessSetButton.Name = "deleteAccessSetButton";
      this.deleteAccessSetButton.Size = new System.Drawing.Size(75, 23);
      this.deleteAccessSetButton.TabIndex = 0;
      this.deleteAccessSetButton.Text = "Delete";
      this.deleteAccessSetButton.Click += new System.EventHandler(this.OnDeleteAccessSet);
      // 
      // AccessSetsTab
      // 
      this.Controls.Add(this.panel);
      this.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Enter += new System.EventHandler(this.OnEnter);
      this.panel.ResumeLayout(false);
      this.accessEntriesGroup.ResumeLayout(false);
      this.accessEntriesPanel.ResumeLayout(false);
      this.accessEntriesButtonPanel.ResumeLayout(false);
      this.accessSetsGroup.ResumeLayout(false);
      this.accessSetsPanel.ResumeLayout(false);
      this.accessSetButtonPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
