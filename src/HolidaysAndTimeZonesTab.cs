/*
 * Shows the project's holidays and access-panel time zones as two trees on a tab page, and routes
 * the Add, Edit, Delete and Download buttons to the session and the design view. The constructor
 * builds both trees from Session.Project, and Init must later supply the design view that the add,
 * edit and delete handlers call into. Model notifications arrive through the public On... methods,
 * which post tree updates to the UI thread with BeginInvoke; OnNodeDeleting and OnNodeDeleted
 * share the ReloadTimeZones flag across that pair. Time zones are laid out by panel type when the
 * setup's GlobalTimeZones flag is set, or by site, area and access panel otherwise, and most time
 * zone handlers branch on that same flag.
 */
using System.Windows.Forms;

using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;


using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace CaldaVan.DesktopClient
{
    public partial class HolidaysAndTimeZonesTab : TabPage, IAccessManagementPage
    {
        #region Properties

        public CaldaVan.ClientManager.SessionInfo Session { get; set; }

        /// <summary>
        /// Stays null from construction until Init assigns it.
        /// </summary>
        public ISDesignView DesignView { get; set; }

        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        /// <summary>
        /// True when Root_TimeZones holds more than one entry; the time zone tree then adds a node
        /// per entry above its time zones, and with one entry that level is left out.
        /// </summary>
        private bool HasMultiplePanelTypes { get { return Session.Project.Root_TimeZones.Count > 1; } }

        /// <summary>
        /// Groups are read from index 1 of Root_Holidays onward and index 0 is never listed, so
        /// Count &gt; 2 means at least two listable groups; e.g. Count 3 shows indices 1 and 2 as
        /// group nodes, while Count 2 lists only the holidays of index 1 flat.
        /// </summary>
        public bool HasMultipleHolidayGroups { get { return Session.Project.Root_Holidays.Count > 2; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: InitializeComponent creates the controls the rest of the constructor
        /// touches, and Session must be set before the loads because every loader reads
        /// Session.Project.
        /// </summary>
        public HolidaysAndTimeZonesTab(CaldaVan.ClientManager.SessionInfo session,
            EventHandler<LogMessageArgs> outputDebugHandler)
            : base("Holidays & Time Zones")
        {
            InitializeComponent();

            this.Session = session;
            this.OutputDebugHandler = outputDebugHandler;

			// A group whose view option is off is disabled, not hidden, and its tree is still
			// filled below.
			this.holidaysGroup.Enabled = this.Session.User.GetViewOption(UserViewOptions.Holidays);
			this.timeZonesGroup.Enabled = this.Session.User.GetViewOption(UserViewOptions.TimeZones);

            LoadHolidays();
            LoadTimeZones();

            // Colors the download buttons from the current download-required flags; ChangedNode
            // calls this again when a panel object changes.
            UpdateDownloadButtons();
        }

        #endregion

        #region IAccessManagementPage implementation

        /// <summary>
        /// Supplies DesignView, which the add, edit and delete handlers dereference, so those
        /// buttons rely on this having run. Index 0 of typeCombo is "Group", making a new group the
        /// default target when the combo is shown.
        /// </summary>
        public void Init(ISDesignView designView, CaldaVan.ClientManager.SessionInfo session)
        {
            this.DesignView = designView;
            this.Session = session;

            this.typeCombo.SelectedIndex = 0;
        }

        public void OnLogoff()
        {
        }

        #endregion

        #region Download

        /// <summary>
        /// Walks every site, area and panel, checking access at each level so an inaccessible site
        /// or area skips everything beneath it, and sends a time zone download only to accessible
        /// panels flagged DownloadTimeZonesRequired.
        /// </summary>
        private void OnDownloadTimeZones(object sender, EventArgs e)
        {
            int downloadCount = 0;
            foreach (ISSite site in Session.Project.Root_SystemLayout)
            {
                if (Session.HasAccess(site))
                {
                    foreach (ISArea area in site)
                    {
                        if (Session.HasAccess(area))
                        {
                            foreach (ISRTU rtu in area)
                            {
                                if (Session.HasAccess(rtu))
                                {
                                    if (rtu.DownloadTimeZonesRequired)
                                    {
                                        this.Session.Download(rtu, CaldaVan.ISMessaging.DownloadType.DOWNLOAD_TIMEZONES);
                                        downloadCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // downloadCount counts only downloads actually sent, so zero means no accessible panel
            // had pending time zone changes.
            if (downloadCount == 0)
            {
                MessageBox.Show(DesktopClientForm.MainForm, "No changes detected. To download all Time Zones, please go to the Panel.");
            }

        }

        /// <summary>
        /// Same walk as the time zone download, filtered on DownloadHolidaysRequired and sending a
        /// holiday download; if nothing was sent, the matching notice is shown.
        /// </summary>
        private void OnDownloadHolidays(object sender, EventArgs e)
        {
            int downloadCount = 0;
            foreach (ISSite site in Session.Project.Root_SystemLayout)
            {
                if (Session.HasAccess(site))
                {
                    foreach (ISArea area in site)
                    {
                        if (Session.HasAccess(area))
                        {
                            foreach (ISRTU rtu in area)
                            {
                                if (Session.HasAccess(rtu))
                                {
                                    if (rtu.DownloadHolidaysRequired)
                                    {
                                        this.Session.Download(rtu, CaldaVan.ISMessaging.DownloadType.DOWNLOAD_HOLIDAYS);
                                        downloadCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (downloadCount == 0)
            {
                MessageBox.Show(DesktopClientForm.MainForm, "No changes detected. To download all Holidays, please go to the Panel.");
            }
        }
        /// <summary>
        /// ORs the download-required flags over every panel in the layout, without the access
        /// checks the download handlers apply, and paints a button salmon when any panel needs that
        /// download, else the normal button face.
        /// </summary>
        private void UpdateDownloadButtons()
        {
            bool hol = false;
            bool tz = false;
            foreach (ISSite site in Session.Project.Root_SystemLayout)
            {
                foreach (ISArea area in site)
                {
                    foreach (ISRTU rtu in area)
                    {
                        hol |= rtu.DownloadHolidaysRequired;
                        tz |= rtu.DownloadTimeZonesRequired;
                    }
                }
            }

            PropertiesForm.SetButtonColor(downloadHolidaysButton, hol ? Color.Salmon : SystemColors.ButtonFace);
            PropertiesForm.SetButtonColor(downloadTimeZonesButton, tz ? Color.Salmon : SystemColors.ButtonFace);
        }

        #endregion

        #region Holidays

        /// <summary>
        /// Rebuilds the holiday tree from scratch. With several groups, each accessible group
        /// becomes a root node holding its holidays, with root lines and expanders shown; with one
        /// group, that group's accessible holidays are listed flat and the expanders hidden.
        /// </summary>
        private void LoadHolidays()
        {
            typeCombo.Visible = HasMultipleHolidayGroups;
            // Keeps the row width constant when the 65-pixel combo appears: the download button's
            // right margin drops from 169 to 104 (65 less) and the add button's from 3 to 0 (3
            // less), freeing exactly the 68 pixels the combo takes with its 0 left and 3 right
            // margin.
            downloadHolidaysButton.Margin = new Padding(0, 3, this.HasMultipleHolidayGroups ? 104 : 169, 3);
            addHolidayButton.Margin = new Padding(3, 3, this.HasMultipleHolidayGroups ? 0 : 3, 3);

            holidaysTree.Nodes.Clear();

            if (HasMultipleHolidayGroups)
            {
                holidaysTree.ShowRootLines = true;
                holidaysTree.ShowPlusMinus = true;

                // Starts at 1 because index 0 of Root_Holidays is not shown as a group.
                for (int i = 1; i < Session.Project.Root_Holidays.Count; ++i)
                {
                    ISHolidayGroup holidayGroup = Session.Project.Root_Holidays[i] as ISHolidayGroup;
                    // In this layout access is checked per group only; every holiday inside an
                    // accessible group is listed.
                    if (!Session.HasAccess(holidayGroup)) continue;

                    TreeNode groupNode = new TreeNode();
                    groupNode.Text = holidayGroup.Name;
                    groupNode.Tag = holidayGroup;

                    foreach (ISHoliday holiday in holidayGroup)
                    {
                        TreeNode holidayNode = new TreeNode();
                        holidayNode.Text = holiday.ToString();
                        holidayNode.Tag = holiday;

                        groupNode.Nodes.Add(holidayNode);
                    }

                    holidaysTree.Nodes.Add(groupNode);
                }
            }
            else
            {
                holidaysTree.ShowRootLines = false;
                holidaysTree.ShowPlusMinus = false;

                // Flat mode lists only group 1 and checks access per holiday instead.
                foreach (ISHoliday holiday in (Session.Project.Root_Holidays[1] as ISHolidayGroup))
                {
                    if (!Session.HasAccess(holiday)) continue;

                    TreeNode holidayNode = new TreeNode();
                    holidayNode.Text = holiday.ToString();
                    holidayNode.Tag = holiday;

                    holidaysTree.Nodes.Add(holidayNode);
                }
            }

            // Recomputes Edit and Delete against the rebuilt tree.
            EnableHolidayButtons();
        }

        #endregion

        #region Time Zones

        /// <summary>
        /// Builds one node tagged with the time zone, plus one child per entry of its InternalList
        /// tagged with the raw entry, which need not be an ISObject. An index of -1 appends; any
        /// other value inserts at that position, which ChangedNode uses to rebuild a node in place.
        /// </summary>
        private void AddTimeZoneNode(TreeNodeCollection collection, ISObject timeZone, int index = -1)
        {
            TreeNode tzNode = new TreeNode();
            tzNode.Text = timeZone.Name;
            tzNode.Tag = timeZone;
            IEnumerable list = timeZone.InternalList;
            if (list != null)
            {
                foreach (object item in list)
                {
                    TreeNode node = new TreeNode();
                    node.Text = item.ToString();
                    node.Tag = item;
                    tzNode.Nodes.Add(node);
                }
            }

            if (index == -1)
            {
                collection.Add(tzNode);
            }
            else
            {
                collection.Insert(index, tzNode);
            }
        }

        /// <summary>
        /// Rebuilds the time zone tree. In global mode each accessible entry of Root_TimeZones gets
        /// its own node only when there is more than one, and its accessible time zones go under it
        /// or straight into the root; otherwise the tree mirrors site, area and access panel, with
        /// each panel's GetTimeZones result beneath it.
        /// </summary>
        private void LoadTimeZones()
        {
            timeZonesTree.Nodes.Clear();

            if (Session.Project.Root_Setup.GlobalTimeZones)
            {
                foreach (ISObject type in Session.Project.Root_TimeZones)
                {
                    if (Session.HasAccess(type) == false) continue;

                    TreeNode typeNode = null;
                    if (HasMultiplePanelTypes)
                    {
                        typeNode = new TreeNode();
                        typeNode.Text = type.Name;
                        typeNode.Tag = type;
                        timeZonesTree.Nodes.Add(typeNode);
                    }

                    foreach (ISObject timeZone in type)
                    {
                        if (Session.HasAccess(timeZone) == false) continue;

                        // typeNode is non-null exactly when HasMultiplePanelTypes is true, which
                        // is the only case in which it is used here.
                        AddTimeZoneNode(HasMultiplePanelTypes ? typeNode.Nodes : timeZonesTree.Nodes, timeZone);
                    }
                }
            }
            else
            {
                // Every site and area gets a node here, but only ISAccessPanelRTU panels are added
                // below the areas.
                foreach (ISSite site in Session.Project.Root_SystemLayout)
                {
                    TreeNode siteNode = new TreeNode();
                    siteNode.Text = site.Name;
                    siteNode.Tag = site;
                    timeZonesTree.Nodes.Add(siteNode);

                    foreach (ISArea area in site)
                    {
                        TreeNode areaNode = new TreeNode();
                        areaNode.Text = area.Name;
                        areaNode.Tag = area;
                        siteNode.Nodes.Add(areaNode);

                        foreach (ISRTU rtu in area)
                        {
                            if (rtu is ISAccessPanelRTU)
                            {
                                TreeNode rtuNode = new TreeNode();
                                rtuNode.Text = rtu.Name;
                                rtuNode.Tag = rtu;
                                areaNode.Nodes.Add(rtuNode);

                                if (((ISAccessPanelRTU)rtu).GetTimeZones() != null)
                                {
                                    foreach (ISObject tz in ((ISAccessPanelRTU)rtu).GetTimeZones())
                                    {
                                        AddTimeZoneNode(rtuNode.Nodes, tz);
                                    }
                                }
                            }
                        }
                    }
                }

                // While there is a single top node that is not an access panel,
                // replace it by its children
                while (timeZonesTree.Nodes.Count == 1 && !(timeZonesTree.Nodes[0].Tag is ISAccessPanelRTU))
                {
                    // E.g. one site holding one area with two panels: the first pass replaces the
                    // site by its area, the second replaces the area by the two panels, and the
                    // loop stops at Count 2. A lone node without children leaves the tree empty,
                    // which also ends the loop.
                    TreeNode node = timeZonesTree.Nodes[0];
                    timeZonesTree.Nodes.RemoveAt(0);
                    foreach (TreeNode ch in node.Nodes)
                    {
                        timeZonesTree.Nodes.Add(ch);
                    }
                }
            }

            // Recomputes the time zone buttons for the rebuilt tree.
            EnableTimeZoneButtons();
        }

        #endregion

        #region Events

        #region Holidays

        /// <summary>
        /// Picks where a new holiday object goes: with the combo shown, "Group" targets
        /// Root_Holidays itself and "Holiday" targets whatever object the selected node holds; with
        /// one group, group 1 is always the target. With "Holiday" chosen and nothing selected, no
        /// request is sent.
        /// </summary>
        private void OnAddHoliday(object sender, EventArgs args)
        {
            ISObject parent = null;

            if (HasMultipleHolidayGroups)
            {
                if (typeCombo.SelectedIndex == 0)
                {
                    parent = Session.Project.Root_Holidays;
                }
                else if (holidaysTree.SelectedNode != null)
                {
                    parent = (ISObject)holidaysTree.SelectedNode.Tag;
                }
            }
            else
            {
                parent = Session.Project.Root_Holidays[1];
            }

            if (parent != null)
            {
                // The parent is recorded on the design view before the add request goes out
                // through the session.
                DesignView.AddAndEditParent = parent;
                Session.AddNode(parent.ID, null, 0, 1);
            }
        }

        private void OnEditHoliday(object sender, EventArgs args)
        {
            if (holidaysTree.SelectedNode != null)
            {
                // The as cast yields null for a tag that is not an ISObject, and that null is
                // passed on.
                DesignView.OnEditProperties(holidaysTree.SelectedNode.Tag as ISObject);
            }
        }

        private void OnDeleteHoliday(object sender, EventArgs args)
        {
            if (holidaysTree.SelectedNode != null)
            {
                DesignView.OnDeleteNode(holidaysTree.SelectedNode.Tag as ISObject);
            }
        }

        private void OnHolidaySelectionChanged(object sender, TreeViewEventArgs e)
        {
            EnableHolidayButtons();
        }

        /// <summary>
        /// Edit and Delete are enabled only while the selected node holds a holiday or a holiday
        /// group; with no selection both are off.
        /// </summary>
        private void EnableHolidayButtons()
        {
            bool selected = holidaysTree.SelectedNode != null
                && (holidaysTree.SelectedNode.Tag is ISHoliday || holidaysTree.SelectedNode.Tag is ISHolidayGroup);

            editHolidayButton.Enabled = selected;
            deleteHolidayButton.Enabled = selected;
        }

        #endregion

        #region Time Zones

        /// <summary>
        /// In global mode a selected root node becomes the parent, but with a single panel type the
        /// parent is always Root_TimeZones[0], and an empty Root_TimeZones shows a notice and
        /// stops; with several types, a selected time zone has a parent node, so nothing is added.
        /// In per-panel mode only a selected access panel with non-null RTUTimeZones gets a new
        /// time zone, added under that RTUTimeZones object.
        /// </summary>
        private void OnAddTimeZone(object sender, EventArgs args)
        {
            if (Session.Project.Root_Setup.GlobalTimeZones)
            {
                ISObject parent = null;
                if (timeZonesTree.SelectedNode != null
                    && timeZonesTree.SelectedNode.Parent == null)
                {
                    parent = (ISObject)timeZonesTree.SelectedNode.Tag;
                }

                if (!HasMultiplePanelTypes)
                {
                    if (Session.Project.Root_TimeZones.Count > 0)
                    {
                        parent = Session.Project.Root_TimeZones[0];
                    }
                    else
                    {
                        MessageBox.Show(DesktopClientForm.MainForm, "You need to add an access control panel first.");
                        return;
                    }
                }

                if (parent != null)
                {
                    DesignView.AddAndEditParent = parent;
                    Session.AddNode(parent.ID, null, 0, 1);
                }
            }
            else if (timeZonesTree.SelectedNode != null
                && timeZonesTree.SelectedNode.Tag is ISAccessPanelRTU
                && ((ISAccessPanelRTU)timeZonesTree.SelectedNode.Tag).RTUTimeZones != null)
            {
                // The parent is read back from DesignView to get the ID passed to AddNode.
                DesignView.AddAndEditParent = ((ISAccessPanelRTU)timeZonesTree.SelectedNode.Tag).RTUTimeZones;
                Session.AddNode(DesignView.AddAndEditParent.ID, null, 0, 1);
            }
        }

        private void OnEditTimeZone(object sender, EventArgs args)
        {
            if (timeZonesTree.SelectedNode != null)
            {
                DesignView.OnEditProperties(timeZonesTree.SelectedNode.Tag as ISObject);
            }
        }

        /// <summary>
        /// Climbs from the selection to the nearest ancestor tagged with an ISObject, so selecting
        /// an entry row of a time zone deletes the time zone that owns it.
        /// </summary>
        private void OnDeleteTimeZone(object sender, EventArgs args)
        {
            if (timeZonesTree.SelectedNode != null)
            {
                TreeNode node = timeZonesTree.SelectedNode;
                while (!(node.Tag is ISObject))
                {
                    node = node.Parent;
                }

                DesignView.OnDeleteNode(node.Tag as ISObject);
            }
        }

        private void OnTimeZoneSelectionChanged(object sender, TreeViewEventArgs e)
        {
            EnableTimeZoneButtons();
        }

        /// <summary>
        /// selectedTZ is the selected node's ISObject tag, or null for an entry row or no
        /// selection. Add is on when the first root node is a time zone, or when the selection
        /// accepts children (CanAdd) or its first child accepts siblings; Edit needs a time zone
        /// selected, and Delete also needs CanDelete. E.g. a selected panel type with CanAdd false
        /// whose first time zone has CanAddSiblings still enables Add.
        /// </summary>
        private void EnableTimeZoneButtons()
        {
            ISObject selectedTZ = null;
            if (timeZonesTree.SelectedNode != null
                && timeZonesTree.SelectedNode.Tag is ISObject)
            {
                selectedTZ = timeZonesTree.SelectedNode.Tag as ISObject;
            }

            bool topLevelIsTimeZone = timeZonesTree.Nodes.Count > 0
                && timeZonesTree.Nodes[0].Tag is ISObject
                && (timeZonesTree.Nodes[0].Tag as ISObject).IsTimeZone;

            bool isTZNode = selectedTZ != null && selectedTZ.IsTimeZone;

            addTimeZoneButton.Enabled = topLevelIsTimeZone
                || (selectedTZ != null && (selectedTZ.CanAdd || (selectedTZ.Count > 0 && selectedTZ[0].CanAddSiblings)));
            editTimeZoneButton.Enabled = isTZNode;
            deleteTimeZoneButton.Enabled = isTZNode && selectedTZ.CanDelete;
        }

        #endregion

        #region Node changes

        /// <summary>
        /// Matches by the object's ID rather than by reference.
        /// </summary>
        private TreeNode FindTreeNode(TreeView tree, TreeNode node, ISObject searchObj)
        {
            return FindTreeNode(tree, node, searchObj.ID);
        }

        /// <summary>
        /// Depth-first pre-order search returning the first node whose ISObject tag has the given
        /// ID. A null node starts from the tree's root collection; nodes whose tag is not an
        /// ISObject never match, but their children are still searched.
        /// </summary>
        private TreeNode FindTreeNode(TreeView tree, TreeNode node, uint id)
        {
            if (node != null
                && node.Tag is ISObject
                && (node.Tag as ISObject).ID == id)
            {
                return node;
            }

            TreeNodeCollection nodes = tree.Nodes;
            if (node != null) nodes = node.Nodes;

            foreach (TreeNode ch in nodes)
            {
                TreeNode found = FindTreeNode(tree, ch, id);
                if (found != null) return found;
            }

            return null;
        }

        /// <summary>
        /// Resolves the ID and posts AddNode with BeginInvoke, which queues it on the thread owning
        /// the control's handle and returns at once; unknown IDs are ignored.
        /// </summary>
        public void OnNodeAdded(uint objectID)
        {
            ISObject obj = Session.Project.FindNodeByID(objectID);
            if (obj != null)
            {
                this.BeginInvoke(new AddNodeDelegate(AddNode), obj, null);
            }
        }

        public delegate void AddNodeDelegate(ISObject obj, TreeNode node);

        /// <summary>
        /// Holiday objects trigger a full holiday reload. In global mode a time zone in the flat
        /// layout is appended at the root, and a new direct child of Root_TimeZones forces a full
        /// reload; anything else is handed down recursively from the roots (node null) and appended
        /// under each node tagged with the object's parent.
        /// </summary>
        public void AddNode(ISObject obj, TreeNode node)
        {
            if (obj is ISHolidayGroup || obj is ISHoliday)
            {
                LoadHolidays();
                return;
            }
            else if(Session.Project.Root_Setup.GlobalTimeZones)
            {
                if (obj.IsTimeZone && !HasMultiplePanelTypes)
                {
                    AddTimeZoneNode(timeZonesTree.Nodes, obj);
                }
                else if(obj.Parent == Session.Project.Root_TimeZones)
                {
                    LoadTimeZones();
                }
                else if(node == null)
                {
                    foreach (TreeNode ch in timeZonesTree.Nodes)
                    {
                        AddNode(obj, ch);
                    }
                }
                else if (node.Tag != obj.Parent)
                {
                    foreach (TreeNode ch in node.Nodes)
                    {
                        AddNode(obj, ch);
                    }
                }
                else
                {
                    AddTimeZoneNode(node.Nodes, obj);
                }
            }
            else
            {
                // Per-panel mode: a new time zone goes under the node found by its grandparent's
                // ID and is dropped if no such node is shown; a new access panel with RTUTimeZones
                // is appended at the root with its time zones, not under its site or area.
                if (obj.IsTimeZone)
                {
                    TreeNode pnode = FindTreeNode(timeZonesTree, null, obj.Parent.Parent);
                    if (pnode != null)
                    {
                        AddTimeZoneNode(pnode.Nodes, obj);
                    }
                }
                else if (obj is ISAccessPanelRTU && ((ISAccessPanelRTU)obj).RTUTimeZones != null)
                {
                    TreeNode rtuNode = new TreeNode();
                    rtuNode.Text = obj.Name;
                    rtuNode.Tag = obj;
                    timeZonesTree.Nodes.Add(rtuNode);

                    foreach (ISObject tz in ((ISAccessPanelRTU)obj).RTUTimeZones)
                    {
                        AddTimeZoneNode(rtuNode.Nodes, tz);
                    }
                }
            }

            // Runs after every branch except the holiday one, which returns early.
            EnableTimeZoneButtons();
        }

        /// <summary>
        /// Same posting pattern as OnNodeAdded, keyed by the refresh arguments' object ID.
        /// </summary>
        public void OnNodeChanged(object sender, RefreshArgs args)
        {
            ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
            if (obj != null)
            {
                this.BeginInvoke(new ChangedNodeDelegate(ChangedNode), obj, null);
            }
        }

        public delegate void ChangedNodeDelegate(ISObject obj, TreeNode node);

        /// <summary>
        /// A panel is renamed where its node is found and the download highlights are recomputed;
        /// holiday objects reload the holiday tree; a setup object reloads the whole time zone
        /// tree. The node argument is the subtree being searched, null meaning the roots.
        /// </summary>
        public void ChangedNode(ISObject obj, TreeNode node)
        {
            if (obj == null) return;

            if (obj is ISRTU)
            {
                TreeNode rtuNode = FindTreeNode(timeZonesTree, null, obj);
                if (rtuNode != null)
                {
                    rtuNode.Text = obj.Name;
                }

                UpdateDownloadButtons();
            }
            else if (obj is ISHolidayGroup || obj is ISHoliday)
            {
                LoadHolidays();
            }
            else if (obj is ISSetup)
            {
                LoadTimeZones();
            }
            else if (Session != null && Session.Project != null && Session.Project.Root_Setup.GlobalTimeZones)
            {
                // Flat global layout: the first root node tagged with the object is renamed and
                // its entry children are rebuilt from InternalList. Otherwise the change is pushed
                // down recursively, renaming each node tagged with the object without searching
                // below it.
                if (obj.IsTimeZone && !HasMultiplePanelTypes)
                {
                    foreach (TreeNode ch in timeZonesTree.Nodes)
                    {
                        if (ch.Tag == obj)
                        {
                            ch.Text = obj.Name;
                            ch.Nodes.Clear();
                            IEnumerable children = (ch.Tag as ISObject).InternalList;
                            if (children != null)
                            {
                                foreach (object child in children)
                                {
                                    TreeNode chNode = new TreeNode();
                                    chNode.Text = child.ToString();
                                    chNode.Tag = child;
                                    ch.Nodes.Add(chNode);
                                }
                            }
                            break;
                        }
                    }
                }
                else if(node == null)
                {
                    foreach (TreeNode ch in timeZonesTree.Nodes)
                    {
                        ChangedNode(obj, ch);
                    }
                }
                else if(node.Tag != obj)
                {
                    foreach (TreeNode ch in node.Nodes)
                    {
                        ChangedNode(obj, ch);
                    }
                }
                else
                {
                    node.Text = obj.Name;
                }
            }
            else if (obj.IsTimeZone)
            {
                TreeNode tznode = FindTreeNode(timeZonesTree, null, obj);
                if (tznode != null)
                {
                    int index = tznode.Index;
                    TreeNodeCollection collection = tznode.Parent.Nodes;
                    collection.Remove(tznode);
                    AddTimeZoneNode(collection, obj, index);
                }
            }

            // Only time zone, panel and access entry changes can alter the time zone button state.
            if (obj.IsTimeZone || obj is ISRTU || obj.IsAccessEntry)
            {
                EnableTimeZoneButtons();
            }
        }

        /// <summary>
        /// Posts the tree removal while the object still resolves by ID, then records whether a
        /// site, area or panel is going away so that NodeDeleted can decide on a full time zone
        /// reload. Each call overwrites the flag.
        /// </summary>
        public void OnNodeDeleting(uint objectID)
        {
            ISObject obj = Session.Project.FindNodeByID(objectID);
            if (obj == null)
            {
                return;
            }

            this.BeginInvoke(new DeleteNodeDelegate(DeleteNode), obj);

            ReloadTimeZones = (obj is ISSite || obj is ISArea || obj is ISRTU);
        }

        public delegate void DeleteNodeDelegate(ISObject obj);

        /// <summary>
        /// Removes the first node found for the object's ID from the time zone tree, using its
        /// parent's collection or the root collection; the holiday tree is left to NodeDeleted.
        /// </summary>
        public void DeleteNode(ISObject obj)
        {
            TreeNode node = FindTreeNode(timeZonesTree, null, obj);

            if (node != null)
            {
                if (node.Parent != null)
                {
                    node.Parent.Nodes.Remove(node);
                }
                else
                {
                    timeZonesTree.Nodes.Remove(node);
                }
            }
        }

        public void OnNodeDeleted(uint objectID)
        {
            // Only the ID is posted; NodeDeleted searches the trees by it.
            this.BeginInvoke(new NodeDeletedDelegate(NodeDeleted), objectID);
        }

        public delegate void NodeDeletedDelegate(uint objectID);

        /// <summary>
        /// Reloads the holiday tree if the ID is still shown there; the time zone tree is reloaded
        /// only when the preceding OnNodeDeleting call flagged a site, area or panel.
        /// </summary>
        public void NodeDeleted(uint objectID)
        {
            TreeNode holidayNode = FindTreeNode(holidaysTree, null, objectID);
            if (holidayNode != null)
            {
                LoadHolidays();
            }

            if (ReloadTimeZones)
            {
                LoadTimeZones();
            }
        }

        /// <summary>
        /// Written by OnNodeDeleting and read by NodeDeleted; it holds the result of the latest
        /// deleting call.
        /// </summary>
        public bool ReloadTimeZones { get; set; }

        public void OnRefresh(uint objectID)
        {
        }

        #endregion

        #endregion
    }
}
