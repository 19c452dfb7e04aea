/*
 * Shows the project's drivers as rows of image buttons, each row a driver button followed by its
 * panels (RTUs), filtered by a site combo and an area combo, and lets a permitted user add, edit,
 * enable, virtualize or delete drivers, comm methods, panels, sites and areas through context
 * menus. Init must run once a session exists: it subscribes to the session's node events, fills
 * the combos and builds the rows through LoadDrivers. Session events are queued with BeginInvoke
 * to one of three kinds of work: a full LoadDrivers rebuild, an in-place image update in
 * RefreshButtons, or an edit of the Sites and Areas binding lists behind the combos. Each button's
 * Tag holds its ISObject, which is how FindButton and the menu handlers map a control back to its
 * object. A one-shot timer, restarted after each rebuild and each added panel, refreshes the
 * Orphaned Panels button on the UI thread a second later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using CaldaVan.ISTree;
using CaldaVan.UIFramework;
using CaldaVan.PropertyPageEditor;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISClientDialogs;

namespace CaldaVan.DesktopClient
{
    public partial class ISHardwareManagementView : Panel, IClientView
    {
        /// <summary>
        /// Owns the context menus and the tooltip created with it, so Dispose releases them through
        /// this one container.
        /// </summary>
        private IContainer components;
        private Panel panel;
        /// <summary>
        /// Top strip with the combos and buttons; its Bottom places each driver row and its height
        /// sizes driverLayoutPanel in PanelSizeChanged.
        /// </summary>
        private FlowLayoutPanel selectionPanel;
        private Label siteLabel;
        private ComboBox siteCombo;
        private Label areaLabel;
        private ComboBox areaCombo;
        private Button addDriverButton;
        /// <summary>
        /// One menu shared by every driver button; handlers find the clicked driver through the
        /// strip's SourceControl and its Tag.
        /// </summary>
        private ContextMenuStrip driverContextMenuStrip;
        private ToolStripMenuItem addPanelButton;
        /// <summary>
        /// Its dropdown always keeps Add Comm Method as the last item; per-method entries are
        /// removed and re-inserted before it each time the driver menu opens.
        /// </summary>
        private ToolStripMenuItem commMethodsButton;
        private ToolStripMenuItem enableDriverButton;
        private ToolTip toolTip;
        private ToolStripMenuItem driverPropertiesButton;
        /// <summary>
        /// One menu shared by every RTU button, read the same way through SourceControl.
        /// </summary>
        private ContextMenuStrip panelContextMenuStrip;
        private ToolStripMenuItem configurePanelButton;
        private ToolStripMenuItem virtualizeButton;
        /// <summary>
        /// Holds one Panel per shown driver; LoadDrivers disposes and rebuilds all of them.
        /// </summary>
        private FlowLayoutPanel driverLayoutPanel;
        private ToolStripMenuItem deleteDriverButton;
        private Button configSitesButton;
        private ContextMenuStrip sitesContextMenuStrip;
        private ToolStripMenuItem addSiteButton;
        private ToolStripMenuItem editSiteButton;
        private ToolStripMenuItem deleteSiteButton;
        private Button configAreasButton;
        private ContextMenuStrip areasContextMenuStrip;
        private ToolStripMenuItem addAreaButton;
        private ToolStripMenuItem editAreaButton;
        private ToolStripMenuItem deleteAreaButton;
        /// <summary>
        /// Attached to the background panels; each item sets CurrentIconSize and rebuilds the rows.
        /// </summary>
        private ContextMenuStrip resizeContextMenuStrip;
        private ToolStripMenuItem smallButton;
        private ToolStripMenuItem mediumButton;
        private ToolStripMenuItem largeButton;
        private ToolStripMenuItem extraLargeButton;
        private ToolStripMenuItem deletePanelButton;
        private ToolStripMenuItem addCommMethod;
        private ToolStripMenuItem alarmQueueSummaryButton;
        private ToolStripMenuItem messagesButton;
        private Button reportsButton;
        /// <summary>
        /// Shown only while GetOrphanedPanels finds at least one panel.
        /// </summary>
        private Button orphanedPanelsButton;

        public SessionInfo Session { get; set; }
        public ISDesignView DesignView { get; set; }
        public ISLiveView LiveView { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        /// <summary>
        /// Forwards to the base Panel's visibility, so the IClientView member maps onto the control
        /// itself.
        /// </summary>
        public bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        /// <summary>
        /// Chooses the base square size used by GetIconSize; Init starts it at ExtraLarge.
        /// </summary>
        public IconSize CurrentIconSize { get; set; }
        /// <summary>
        /// Cache keyed by image file name and filled lazily by GetImage; it is null until Init
        /// creates it.
        /// </summary>
        public Dictionary<string, Image> Images { get; set; }
        public List<FlowLayoutPanel> DriverPanels { get; set; }
        /// <summary>
        /// Entry 0 is "All Sites" with a null Value, which LoadDrivers reads as no site filter; the
        /// rest are the project's sites.
        /// </summary>
        public BindingList<ComboItem> Sites { get; set; }
        /// <summary>
        /// Entry 0 is "All Areas" with a null Value; the other entries are only the accessible
        /// areas of the selected site.
        /// </summary>
        public BindingList<ComboItem> Areas { get; set; }

        public enum IconSize
        {
            Small,
            Medium,
            Large,
            ExtraLarge
        }

        /// <summary>
        /// Builds the controls only; with Session null, ConfigAllowed is false and LoadDrivers
        /// returns early, so resize events before Init do nothing.
        /// </summary>
        public ISHardwareManagementView()
        {
            InitializeComponent();
            Session = null;
        }

        /// <summary>
        /// Wires the session events before filling the combos, then builds the rows. Assigning
        /// siteCombo's SelectedIndex can raise OnSiteChanged, which refills the areas and itself
        /// calls LoadDrivers, so the rows may be built more than once during Init.
        /// </summary>
        public void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            Session = session;
            DesignView = designView;
            LiveView = liveView;
            OutputDebugHandler = outputDebugHandler;
            Session.NodeAdded += OnNodeAdded;
            Session.NodeDeleted += OnNodeDeleted;
            Session.NodeDeleting += OnNodeDeleting;
            Session.NodeChanged += OnNodeChanged;
            Session.Refresh += OnRefresh;
            // These collections are created here rather than in the constructor, so GetImage
            // and the combo handlers need Init to have run first.
            DriverPanels = new List<FlowLayoutPanel>();
            Images = new Dictionary<string, Image>();
            Areas = new BindingList<ComboItem>();
            // The placeholder goes in before binding; OnSiteChanged removes only entries after
            // index 0, so it always stays first.
            Areas.Add(new ComboItem("All Areas", null));
            areaCombo.DataSource = Areas;
            Sites = new BindingList<ComboItem>();
            Sites.Add(new ComboItem("All Sites", null));
            foreach (ISObject site in Session.Project.Root_SystemLayout)
                Sites.Add(new ComboItem(site.Name, site));
            siteCombo.DataSource = Sites;
            // With exactly one site the list has two entries and that site at index 1 is
            // preselected; with no sites (one entry) or two or more, "All Sites" at index 0 is
            // chosen. Example: 3 entries gives 0, 2 entries gives 1.
            siteCombo.SelectedIndex = siteCombo.Items.Count > 2 || siteCombo.Items.Count == 1 ? 0 : 1;
            CurrentIconSize = IconSize.ExtraLarge;
            // Site, area and driver configuration buttons appear only when ConfigAllowed holds.
            configAreasButton.Visible = ConfigAllowed;
            configSitesButton.Visible = ConfigAllowed;
            addDriverButton.Visible = ConfigAllowed;
            reportsButton.Visible = Session.User.GetViewOption(UserViewOptions.OPR_CONFIG_REPORTS_PAGE);
            UpdateOrphanedPanelsButton();
            LoadDrivers();
        }

        /// <summary>
        /// False when there is no session or user; otherwise the user's CONFIG_DRIVERS_COMM_PAGE
        /// view option. It gates buttons here and menu items when the menus open.
        /// </summary>
        public bool ConfigAllowed
        {
            get { return Session != null && Session.User != null && Session.User.GetViewOption(UserViewOptions.CONFIG_DRIVERS_COMM_PAGE); }
        }

        /// <summary>
        /// Loads each name once through ProductImages.Loader and hands the same Image instance to
        /// every caller after that, so many buttons share one image. Requires Init, since Images is
        /// null before it.
        /// </summary>
        public Image GetImage(string imageName)
        {
            if (!Images.ContainsKey(imageName))
                Images[imageName] = ProductImages.Loader.GetImage(imageName);
            return Images[imageName];
        }

        /// <summary>
        /// Checks run in priority order: the caution image first, for a driver that needs a comm
        /// method, has none (Count 0) and has CommDLLs, the same case OnEnableDriver refuses; then
        /// disabled, then online, else offline. A disabled driver lacking a comm method therefore
        /// shows the caution image, not the plain disabled one.
        /// </summary>
        public Image DriverImage(ISDriver driver)
        {
            if (driver.CommMethodRequired && driver.Count == 0 && driver.CommDLLs != null)
                return GetImage("hmv_driver_disabled_caution.png");
            else if (!driver.IsEnabled)
                return GetImage("hmv_driver_disabled.png");
            else if (driver.IsOnline)
                return GetImage("hmv_driver_online.png");
            return GetImage("hmv_driver_offline.png");
        }

        /// <summary>
        /// Same order as DriverImage without the caution case, so the connectors match their
        /// driver's state.
        /// </summary>
        public Image SpacerImage(ISDriver driver)
        {
            if (!driver.IsEnabled)
                return GetImage("hmv_spacer_disabled.png");
            else if (driver.IsOnline)
                return GetImage("hmv_spacer_online.png");
            return GetImage("hmv_spacer_offline.png");
        }

        /// <summary>
        /// Picks one of 24 image names from three yes/no choices (fault, needs download, last in
        /// its row) and a three-way state: virtual when the driver is disabled or the RTU is
        /// virtual, online only when both the RTU and its driver are online, offline otherwise.
        /// Example: a fault-free RTU needing a settings download, last in its row, online under an
        /// online enabled driver, gets hmv_rtu_online_need_download_end.png.
        /// </summary>
        public Image RTUImage(ISDriver driver, ISRTU rtu, bool end)
        {
            // True when any one of the seven download flags is set.
            bool needDownload = rtu.DownloadAccessEntriesRequired || rtu.DownloadCardsRequired || rtu.DownloadCompleteRequired || rtu.DownloadFirmwareRequired || rtu.DownloadHolidaysRequired || rtu.DownloadSettingsRequired || rtu.DownloadTimeZonesRequired;
            if (rtu.HardwareFault)
            {
                if (needDownload)
                {
                    if (end)
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_need_download_fault_end.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_need_download_fault_end.png");
                        return GetImage("hmv_rtu_offline_need_download_fault_end.png");
                    }
                    else
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_need_download_fault.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_need_download_fault.png");
                        return GetImage("hmv_rtu_offline_need_download_fault.png");
                    }
                }
                else
                {
                    if (end)
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_fault_end.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_fault_end.png");
                        return GetImage("hmv_rtu_offline_end_fault.png");
                    }
                    else
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_fault.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_fault.png");
                        return GetImage("hmv_rtu_offline_fault.png");
                    }
                }
            }
            else
            {
                if (needDownload)
                {
                    if (end)
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_need_download_end.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_need_download_end.png");
                        return GetImage("hmv_rtu_offline_need_download_end.png");
                    }
                    else
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_need_download.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_need_download.png");
                        return GetImage("hmv_rtu_offline_need_download.png");
                    }
                }
                else
                {
                    if (end)
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual_end.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online_end.png");
                        return GetImage("hmv_rtu_offline_end.png");
                    }
                    else
                    {
                        if (!driver.IsEnabled || rtu.Virtual)
                            return GetImage("hmv_rtu_virtual.png");
                        else if (rtu.Online && driver.IsOnline)
                            return GetImage("hmv_rtu_online.png");
                        return GetImage("hmv_rtu_offline.png");
                    }
                }
            }
        }

        /// <summary>
        /// The 128 default covers ExtraLarge; Small, Medium and Large are 32, 64 and 96. A spacer
        /// keeps the height but takes a quarter of the width: Medium spacer is 16x64, ExtraLarge
        /// spacer 32x128.
        /// </summary>
        public Size GetIconSize(bool spacer)
        {
            Size size = new Size(128, 128);
            switch (CurrentIconSize)
            {
                case IconSize.Small:
                    size = new Size(32, 32);
                    break;
                case IconSize.Medium:
                    size = new Size(64, 64);
                    break;
                case IconSize.Large:
                    size = new Size(96, 96);
                    break;
            }
            if (spacer)
                size = new Size(size.Width / 4, size.Height);
            return size;
        }

        /// <summary>
        /// Spacers carry no Tag, which is how RefreshButtons tells them apart from driver and RTU
        /// buttons and why FindButton never matches them; being disabled, they take no clicks.
        /// </summary>
        public Button CreateSpacer(ISDriver driver, int left)
        {
            return new Button()
            {
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderSize = 0 },
                Padding = new System.Windows.Forms.Padding(0, 0, 0, 0),
                Margin = new System.Windows.Forms.Padding(0, 0, 0, 0),
                BackgroundImage = SpacerImage(driver),
                BackgroundImageLayout = ImageLayout.Stretch,
                Size = GetIconSize(true),
                Location = new Point(left, 0),
                Enabled = false
            };
        }

        /// <summary>
        /// The Tag holds the driver for FindButton and the menu handlers, and the name label is the
        /// button's only child, which RefreshButtons rewrites through Controls[0]. Label geometry
        /// is set for a 128-pixel icon and scaled by ratio: at Medium, ratio 0.5 puts it at (22,
        /// 22), sized 35x25, with half the default font size.
        /// </summary>
        public Button CreateDriver(ISDriver driver)
        {
            Button button = new Button();
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            button.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            button.AutoSize = false;
            button.Size = GetIconSize(false);
            button.BackgroundImage = DriverImage(driver);
            button.BackgroundImageLayout = ImageLayout.Stretch;
            button.Location = new Point(0, 0);
            button.ContextMenuStrip = driverContextMenuStrip;
            button.Tag = driver;
            toolTip.SetToolTip(button, driver.Name);

            float ratio = button.Size.Height / 128.0f;
            Label label = new Label();
            label.Text = driver.Name;
            label.Location = new Point((int)(45 * ratio), (int)(44 * ratio));
            // Each label gets its own Font object; LoadDrivers disposes these fonts when it tears
            // down the rows.
            label.Font = new Font(label.Font.FontFamily, label.Font.Size * ratio);
            label.BackColor = Color.Transparent;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Size = new Size((int)(70 * ratio), (int)(50 * ratio));
            toolTip.SetToolTip(label, driver.Name);
            button.Controls.Add(label);
            return button;
        }

        /// <summary>
        /// Both the button and its label carry the RTU in Tag and both call OnRTUStatus, so
        /// clicking the name opens the popup too. The label is not a Button, so FindButton still
        /// returns only the button. At ExtraLarge (ratio 1) the label sits at (10, 61), sized
        /// 90x55.
        /// </summary>
        public Button CreateRTU(ISDriver driver, ISRTU rtu, int left, bool end)
        {
            Button button = new Button();
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            button.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            button.AutoSize = false;
            button.BackgroundImage = RTUImage(driver, rtu, end);
            button.BackgroundImageLayout = ImageLayout.Stretch;
            button.Size = GetIconSize(false);
            button.Location = new Point(left, 0);
            button.ContextMenuStrip = panelContextMenuStrip;
            button.Tag = rtu;
            button.Click += OnRTUStatus;
            toolTip.SetToolTip(button, rtu.Name);

            float ratio = button.Size.Height / 128.0f;
            Label label = new Label();
            label.Text = rtu.Name;
            label.Location = new Point((int)(10 * ratio), (int)(61 * ratio));
            label.Font = new Font(label.Font.FontFamily, label.Font.Size * ratio);
            label.ForeColor = Color.White;
            label.BackColor = Color.Transparent;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Size = new Size((int)(90 * ratio), (int)(55 * ratio));
            label.Tag = rtu;
            label.Click += OnRTUStatus;
            toolTip.SetToolTip(label, rtu.Name);
            button.Controls.Add(label);
            return button;
        }

        /// <summary>
        /// A null object yields null instead of a search.
        /// </summary>
        public Button FindButton(ISObject tag, Control control = null)
        {
            if (tag != null)
                return FindButton(tag.ID, control);
            return null;
        }

        /// <summary>
        /// Depth-first search from driverLayoutPanel, returning the first Button whose Tag's ID
        /// equals id. The cast assumes every tagged Button under the root holds an ISObject, which
        /// holds for the driver and RTU buttons built here; spacers have no Tag.
        /// </summary>
        public Button FindButton(uint id, Control control = null)
        {
            if (control == null)
                control = driverLayoutPanel;
            if (control is Button && control.Tag != null && ((ISObject)control.Tag).ID == id)
                return control as Button;
            foreach (Control child in control.Controls)
            {
                Button button = FindButton(id, child);
                if (button != null)
                    return button;
            }
            return null;
        }

        /// <summary>
        /// Full rebuild of every row. It does nothing until both combos have a selection and a
        /// project is loaded, then disposes the old rows and builds one Panel per accessible driver
        /// with a driver button, a spacer, and the filtered RTUs separated by spacers.
        /// </summary>
        public void LoadDrivers()
        {
            if (siteCombo.SelectedIndex == -1 || areaCombo.SelectedIndex == -1 || Session == null || Session.Project == null)
                return;
            Size buttonSize = GetIconSize(false);
            float ratio = buttonSize.Height / 128.0f;
            driverLayoutPanel.SuspendLayout();
            // The tooltips for the old buttons are cleared along with them, because every button
            // gets new ones on rebuild. The old rows are disposed with their buttons, labels and
            // the labels' fonts.
            toolTip.RemoveAll();
            List<Control> oldRows = driverLayoutPanel.Controls.Cast<Control>().ToList();
            driverLayoutPanel.Controls.Clear();
            foreach (Control oldRow in oldRows)
            {
                foreach (Control oldButton in oldRow.Controls)
                    foreach (Control oldLabel in oldButton.Controls)
                        oldLabel.Font.Dispose();
                oldRow.Dispose();
            }
            // Starts at the visible width less the scrollbar and grows to the widest row, then
            // becomes the layout panel's MaximumSize width.
            int width = panel.Width - SystemInformation.VerticalScrollBarWidth;
            // The loop runs while holding a lock on the Root_Drivers object, so other code locking
            // that object cannot run at the same time.
            lock (Session.Project.Root_Drivers)
            {
                foreach (ISDriver driver in Session.Project.Root_Drivers)
                {
                    if (!Session.HasAccess(driver))
                        continue;
                    Panel driverPanel = new Panel();
                    driverPanel.Tag = driver;
                    driverPanel.Location = new Point(10, selectionPanel.Bottom + 10);
                    // A null Value, from the "All Sites" or "All Areas" entry, turns that filter
                    // off.
                    ISSite siteValue = ((ComboItem)siteCombo.SelectedItem).Value as ISSite;
                    ISArea areaValue = ((ComboItem)areaCombo.SelectedItem).Value as ISArea;
                    List<ISRTU> rtuList = new List<ISRTU>();
                    foreach (ISRTU rtu in driver.RTUList)
                    {
                        if (!Session.HasAccess(rtu))
                            continue;
                        // An RTU's Parent is its area and the area's Parent is its site, matching
                        // the site, area, RTU nesting walked in GetOrphanedPanels.
                        if (siteValue != null && rtu.Parent.Parent != siteValue)
                            continue;
                        if (areaValue != null && rtu.Parent != areaValue)
                            continue;
                        rtuList.Add(rtu);
                    }
                    // A driver with no RTUs at all is still shown, but one whose RTUs are all
                    // filtered out or inaccessible is hidden. Example: picking an area where a
                    // driver has none of its three panels hides that driver.
                    if (driver.RTUList.Count == 0 || rtuList.Count > 0)
                    {
                        // Each slot is 160 units at ratio 1: a 128 icon plus a 32 spacer. Three
                        // RTUs at ExtraLarge give 4 x 160 = 640 by 160; the controls fill 608,
                        // since no spacer follows the last RTU.
                        driverPanel.Size = new Size((int)((rtuList.Count + 1) * 160 * ratio), (int)(160 * ratio));
                        width = Math.Max(driverPanel.Size.Width, width);
                        Button driverButton = CreateDriver(driver);
                        driverPanel.Controls.Add(driverButton);
                        Button spacerButton = CreateSpacer(driver, driverButton.Right);
                        driverPanel.Controls.Add(spacerButton);
                        int left = spacerButton.Right;
                        for (int i = 0; i < rtuList.Count; ++i)
                        {
                            // The last RTU gets the _end image variant and no trailing spacer;
                            // RefreshButtons later finds this case by checking for the row's last
                            // control.
                            bool end = i == rtuList.Count - 1;
                            Button rtuButton = CreateRTU(driver, rtuList[i], left, end);
                            driverPanel.Controls.Add(rtuButton);
                            if (!end)
                            {
                                spacerButton = CreateSpacer(driver, rtuButton.Right);
                                driverPanel.Controls.Add(spacerButton);
                            }
                            left = spacerButton.Right;
                        }
                        driverLayoutPanel.Controls.Add(driverPanel);
                    }
                }
            }
            // Layout was suspended for the rebuild; resuming it lets the flow panel arrange all
            // new rows in one pass before the orphan check is scheduled.
            driverLayoutPanel.MaximumSize = new Size(width, int.MaxValue);
            driverLayoutPanel.ResumeLayout();
            StartOrphanedPanelsTimer();
        }

        public void OnLogoff()
        {
        }

        public bool ViewChangeAllowed()
        {
            return true;
        }

        /// <summary>
        /// Inaccessible nodes are ignored. An added RTU doesn't rebuild the rows here; it only
        /// schedules the orphaned-panel check. Drivers and comm methods trigger a rebuild, and
        /// sites or areas are appended to their combo. BeginInvoke queues the work on the thread
        /// that owns this control, and this handler returns before it runs.
        /// </summary>
        public void OnNodeAdded(object sender, RefreshArgs args)
        {
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (!Session.HasAccess(node))
                return;
            if (node is ISRTU)
                StartOrphanedPanelsTimer();
            else if (node is ISDriver || node is ISCommMethod)
                BeginInvoke(new LoadDriversDelegate(LoadDrivers));
            else if (node is ISSite)
                BeginInvoke(new AddComboItemDelegate(AddComboItem), Sites, node);
            else if (node is ISArea)
                BeginInvoke(new AddComboItemDelegate(AddComboItem), Areas, node);
        }

        /// <summary>
        /// If the changed node has a button (a driver or RTU), the rows are rebuilt; otherwise a
        /// site or area is renamed in its combo, and an IO point only redraws its parent RTU's
        /// image.
        /// </summary>
        public void OnNodeChanged(object sender, RefreshArgs args)
        {
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (FindButton(node) != null)
                BeginInvoke(new LoadDriversDelegate(LoadDrivers));
            else if (node is ISSite)
                BeginInvoke(new UpdateComboItemDelegate(UpdateComboItem), Sites, node);
            else if (node is ISArea)
                BeginInvoke(new UpdateComboItemDelegate(UpdateComboItem), Areas, node);
            else if (node is ISIOPoint)
                BeginInvoke(new RefreshButtonsDelegate(RefreshButtons), node);
        }

        /// <summary>
        /// Finds the node by ID and removes a site or area from its combo list; OnNodeDeleted works
        /// from the ID alone, matching it against button tags.
        /// </summary>
        public void OnNodeDeleting(object sender, RefreshArgs args)
        {
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (node is ISSite)
                BeginInvoke(new DeleteComboItemDelegate(DeleteComboItem), Sites, node);
            else if (node is ISArea)
                BeginInvoke(new DeleteComboItemDelegate(DeleteComboItem), Areas, node);
        }

        /// <summary>
        /// A rebuild happens only when the deleted ID belongs to a shown driver or RTU button.
        /// </summary>
        public void OnNodeDeleted(object sender, RefreshArgs args)
        {
            if (FindButton(args.ObjectID) != null)
                BeginInvoke(new LoadDriversDelegate(LoadDrivers));
        }

        /// <summary>
        /// Unknown IDs are ignored; known nodes get an in-place image and name update instead of a
        /// rebuild.
        /// </summary>
        public void OnRefresh(object sender, RefreshArgs args)
        {
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            if (node == null)
                return;
            BeginInvoke(new RefreshButtonsDelegate(RefreshButtons), node);
        }

        /// <summary>
        /// Delegate types matching the argument lists of the methods queued through BeginInvoke.
        /// </summary>
        public delegate void LoadDriversDelegate();
        public delegate void AddComboItemDelegate(BindingList<ComboItem> list, ISObject item);
        public delegate void UpdateComboItemDelegate(BindingList<ComboItem> list, ISObject item);
        public delegate void DeleteComboItemDelegate(BindingList<ComboItem> list, ISObject item);
        public delegate void RefreshButtonsDelegate(ISObject item);

        /// <summary>
        /// Inaccessible items are skipped. An area is added only when its parent is the site now
        /// selected; with "All Sites" selected the null Value matches no parent site, so the area
        /// is not listed.
        /// </summary>
        public void AddComboItem(BindingList<ComboItem> list, ISObject item)
        {
            if (!Session.HasAccess(item))
                return;
            if (list == Areas && (siteCombo.SelectedIndex == -1 || item.Parent != ((ComboItem)siteCombo.SelectedItem).Value))
                return;
            list.Add(new ComboItem(item.Name, item));
        }

        /// <summary>
        /// Renames each entry bound to the item; ResetItem tells the bound combo to redraw that
        /// row. Only an entry's property changes, not the list, so the loop can continue.
        /// </summary>
        public void UpdateComboItem(BindingList<ComboItem> list, ISObject item)
        {
            foreach (ComboItem combo in list)
            {
                if (combo.Value == item)
                {
                    combo.Name = item.Name;
                    list.ResetItem(list.IndexOf(combo));
                }
            }
        }

        /// <summary>
        /// Removes the first matching entry and returns at once, because continuing to enumerate a
        /// BindingList after Remove would throw. Removing the selected entry can move the combo's
        /// selection and raise its change handler.
        /// </summary>
        public void DeleteComboItem(BindingList<ComboItem> list, ISObject item)
        {
            foreach (ComboItem combo in list)
            {
                if (combo.Value == item)
                {
                    list.Remove(combo);
                    return;
                }
            }
        }

        /// <summary>
        /// Updates images and names in place without rebuilding. For a driver it redraws the driver
        /// button, every untagged spacer in its row, and each of its RTUs through the RTU's
        /// PanelStatusPoint, which lands in the IO point branch. An RTU's end flag is recomputed as
        /// "is the last control in its row".
        /// </summary>
        public void RefreshButtons(ISObject item)
        {
            if (item is ISDriver)
            {
                Button driverButton = FindButton(item);
                if (driverButton != null)
                {
                    driverButton.BackgroundImage = DriverImage(item as ISDriver);
                    driverButton.Controls[0].Text = item.Name;
                    foreach (Control control in driverButton.Parent.Controls)
                        if (control is Button && control.Tag == null)
                            ((Button)control).BackgroundImage = SpacerImage(item as ISDriver);
                    foreach (ISRTU rtu in ((ISDriver)item).RTUList)
                        RefreshButtons(rtu.PanelStatusPoint);
                }
            }
            if (item is ISRTU)
            {
                ISRTU rtu = item as ISRTU;
                Button button = FindButton(rtu);
                if (button != null)
                {
                    button.BackgroundImage = RTUImage(rtu.Driver, rtu, button.Parent.Controls.IndexOf(button) == button.Parent.Controls.Count - 1);
                    button.Controls[0].Text = rtu.Name;
                }
            }
            if (item is ISIOPoint)
            {
                Button button = FindButton(((ISIOPoint)item).RTUParent);
                if (button != null)
                {
                    ISRTU rtu = ((ISIOPoint)item).RTUParent;
                    button.BackgroundImage = RTUImage(rtu.Driver, rtu, button.Parent.Controls.IndexOf(button) == button.Parent.Controls.Count - 1);
                    button.Controls[0].Text = rtu.Name;
                }
            }
        }

        /// <summary>
        /// Selecting "All Areas" first keeps the selection off the entries about to be removed;
        /// that assignment can itself raise OnAreaChanged. Areas are refilled with the accessible
        /// areas of the chosen site, and "All Sites" leaves only the placeholder.
        /// </summary>
        private void OnSiteChanged(object sender, EventArgs e)
        {
            areaCombo.SelectedIndex = 0;
            while (Areas.Count > 1)
                Areas.RemoveAt(1);
            if (siteCombo.SelectedIndex != -1)
            {
                ISSite site = (ISSite)((ComboItem)siteCombo.SelectedItem).Value;
                if (site != null)
                {
                    foreach (ISArea area in site)
                    {
                        if (Session.HasAccess(area))
                            Areas.Add(new ComboItem(area.Name, area));
                    }
                }
            }
            // Same choice rule as the site combo in Init: one real area (two entries) selects it
            // at index 1; otherwise index 0.
            areaCombo.SelectedIndex = areaCombo.Items.Count > 2 || areaCombo.Items.Count == 1 ? 0 : 1;
            LoadDrivers();
        }

        private void OnAreaChanged(object sender, EventArgs e)
        {
            LoadDrivers();
        }

        /// <summary>
        /// Fills the space below the selection strip, less a scrollbar's width. Example: a 1000x700
        /// client with the strip at top 3 and height 48 gives a layout height of 649; then the rows
        /// are rebuilt for the new width.
        /// </summary>
        private void PanelSizeChanged(object sender, EventArgs e)
        {
            driverLayoutPanel.Size = new Size(panel.Width - SystemInformation.VerticalScrollBarWidth, panel.Height - selectionPanel.Height - selectionPanel.Top);
            LoadDrivers();
        }

        /// <summary>
        /// Walks from the clicked menu item to its ContextMenuStrip and to the control it was
        /// opened on. Items in a nested dropdown are owned by a dropdown that is not a
        /// ContextMenuStrip, so this returns null for them; comm method items carry their own Tag
        /// for that reason.
        /// </summary>
        private Button GetCurrentButton(object sender)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                ContextMenuStrip strip = menuItem.Owner as ContextMenuStrip;
                if (strip != null)
                    return strip.SourceControl as Button;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the comm method entries each time the menu opens. Old entries tagged with
        /// ISCommMethod are collected first and then removed, since the collection can't change
        /// during the loop; Add Comm Method is tagged with the driver, so it stays. Items needing
        /// configuration are hidden without ConfigAllowed, and enable, add panel and delete are
        /// greyed while the driver's property page is open.
        /// </summary>
        private void OnDriverContextMenuOpening(object sender, CancelEventArgs e)
        {
            Button button = driverContextMenuStrip.SourceControl as Button;
            if (button != null && button.Tag is ISDriver)
            {
                List<ToolStripMenuItem> remove = new List<ToolStripMenuItem>();
                foreach (ToolStripMenuItem item in commMethodsButton.DropDownItems)
                    if (item.Tag != null && item.Tag is ISCommMethod)
                        remove.Add(item);
                foreach (ToolStripMenuItem item in remove)
                    commMethodsButton.DropDownItems.Remove(item);
                addPanelButton.Available = ConfigAllowed;
                commMethodsButton.Available = ConfigAllowed && ((ISDriver)button.Tag).CommMethodRequired && ((ISDriver)button.Tag).CommDLLs != null;
                // Shown when the driver has panels or is currently enabled, so an enabled driver
                // can always be disabled.
                enableDriverButton.Available = ConfigAllowed && (((ISDriver)button.Tag).RTUList.Count > 0 || ((ISDriver)button.Tag).IsEnabled);
                driverPropertiesButton.Available = ConfigAllowed;
                deleteDriverButton.Available = ConfigAllowed;
                messagesButton.Available = ((ISDriver)button.Tag).HasMessages;
                bool propertyPageOpen = DesignView.PropertyPageOpen(button.Tag as ISObject);
                enableDriverButton.Text = ((ISDriver)button.Tag).IsEnabled ? "Disable Driver" : "Enable Driver";
                enableDriverButton.Enabled = !propertyPageOpen;
                addPanelButton.Enabled = !propertyPageOpen;
                deleteDriverButton.Enabled = !propertyPageOpen;
                addCommMethod.Available = ((ISDriver)button.Tag).CanAdd;
                // The submenu item carries the driver itself, because GetCurrentButton can't reach
                // the driver button from a nested item.
                addCommMethod.Tag = button.Tag;
                foreach (ISCommMethod child in ((ISDriver)button.Tag))
                {
                    if (Session.HasAccess(child))
                    {
                        ToolStripMenuItem method = new ToolStripMenuItem();
                        method.Text = child.Name;
                        method.Tag = child;
                        method.Click += OnCommMethodProperties;
                        // Inserting at Count - 1 keeps Add Comm Method last. Clicking the method's
                        // own entry opens its properties, the same as its Properties sub-item.
                        commMethodsButton.DropDownItems.Insert(commMethodsButton.DropDownItems.Count - 1, method);
                        ToolStripMenuItem properties = new ToolStripMenuItem();
                        properties.Text = "Properties";
                        properties.Tag = child;
                        properties.Click += OnCommMethodProperties;
                        method.DropDownItems.Add(properties);
                        ToolStripMenuItem delete = new ToolStripMenuItem();
                        delete.Text = "Delete";
                        delete.Tag = child;
                        delete.Click += OnDeleteCommMethod;
                        method.DropDownItems.Add(delete);
                    }
                }
            }
        }

        /// <summary>
        /// Records Root_Drivers in DesignView.AddAndEditParent, then asks the session to add a node
        /// under it.
        /// </summary>
        private void OnAddDriver(object sender, EventArgs e)
        {
            DesignView.AddAndEditParent = Session.Project.Root_Drivers;
            Session.AddNode(Session.Project.Root_Drivers.ID, null, 0, 1);
        }

        /// <summary>
        /// A new panel goes under the selected area, with the driver's ID passed to AddNode; with
        /// "All Areas" selected the user is asked to pick an area instead.
        /// </summary>
        private void OnAddRTU(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISDriver)
            {
                ISArea area = ((ComboItem)areaCombo.SelectedItem).Value as ISArea;
                if (area != null)
                    Session.AddNode(area.ID, null, ((ISDriver)button.Tag).ID, 1);
                else
                    MessageBox.Show(DesktopClientForm.MainForm, "Please select an area.");
            }
        }

        private void OnDriverProperties(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISDriver)
                DesignView.OnEditProperties(button.Tag as ISObject);
        }

        private void OnDriverMessages(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISDriver)
            {
                TreeNode node = DesignView.FindTreeNode(DesignView.Tree, null, button.Tag as ISDriver);
                if (node != null)
                {
                    DesignView.Tree.SelectedNode = node;
                    DesignView.OnMessages(sender, e);
                }
            }
        }

        /// <summary>
        /// The change is made on a clone with IsEnabled flipped and saved through the session;
        /// nothing here redraws the button, which waits for a session event. Disabling skips all
        /// the checks.
        /// </summary>
        private void OnEnableDriver(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISDriver)
            {
                ISDriver current = (ISDriver)button.Tag;
                // The panel and comm-method checks, and the unconfigured-method check below, only
                // block enabling.
                if (!current.IsEnabled && current.RTUList.Count == 0)
                {
                    MessageBox.Show("This driver cannot be enabled because it does not have any Panels.");
                    return;
                }
                if (!current.IsEnabled && current.CommMethodRequired && current.Count == 0 && current.CommDLLs != null)
                {
                    MessageBox.Show("This driver cannot be enabled because it does not have any Comm Methods.");
                    return;
                }
                foreach (ISCommMethod method in current)
                {
                    if (!current.IsEnabled && !method.Configured)
                    {
                        MessageBox.Show(string.Format("This driver cannot be enabled because the Comm Method '{0}' has not been configured.", method.Name));
                        return;
                    }
                }
                ISDriver clone = Session.Project.Clone(current, false) as ISDriver;
                clone.IsEnabled = !clone.IsEnabled;
                Session.SaveChanges(clone);
            }
        }

        private void OnDeleteDriver(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISDriver)
                DesignView.OnDeleteNode(button.Tag as ISDriver);
        }

        private void OnAddCommMethod(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null && menu.Tag is ISDriver)
            {
                DesignView.AddAndEditParent = (ISObject)menu.Tag;
                Session.AddNode(DesignView.AddAndEditParent.ID, null, 0, 1);
            }
        }

        private void OnCommMethodProperties(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null && menu.Tag is ISObject)
                DesignView.OnEditProperties(menu.Tag as ISObject);
        }

        private void OnDeleteCommMethod(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null && menu.Tag is ISObject)
                DesignView.OnDeleteNode(menu.Tag as ISObject);
        }

        /// <summary>
        /// RTUs with a non-empty quick config name open the quick config; others open the full
        /// property page.
        /// </summary>
        private void OnConfigureRTU(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISRTU)
            {
                if (!string.IsNullOrEmpty(((ISRTU)button.Tag).GetQuickConfigName))
                    DesignView.OnQuickConfig(button.Tag as ISObject);
                else
                    DesignView.OnEditProperties(button.Tag as ISObject);
            }
        }

        private void OnAlarmQueueSettings(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISRTU)
                DesignView.OnAlarmQueueSettings(button.Tag as ISRTU);
        }

        /// <summary>
        /// Sends the negation of the RTU's current Virtual value through the session.
        /// </summary>
        private void OnVirtualizeRTU(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISRTU)
            {
                ISRTU rtu = button.Tag as ISRTU;
                Session.SetProperty(rtu, "Virtual", !rtu.Virtual);
            }
        }

        private void OnDeleteRTU(object sender, EventArgs e)
        {
            Button button = GetCurrentButton(sender);
            if (button != null && button.Tag is ISRTU)
                DesignView.OnDeleteNode(button.Tag as ISRTU);
        }

        /// <summary>
        /// The sender may be an RTU button, its label (both tagged with the RTU) or a menu item,
        /// which falls back to the menu's source button. Every popup screen group is searched for
        /// screens based on this RTU; break leaves only the inner loop, so each group can open one
        /// popup. Example: main form at left 100, width 1200, and a 400-wide popup gives left 100 +
        /// 400 = 500.
        /// </summary>
        private void OnRTUStatus(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control == null || !(control.Tag is ISRTU))
                control = GetCurrentButton(sender);
            if (control != null && control.Tag is ISRTU)
            {
                ISRTU rtu = control.Tag as ISRTU;
                foreach (ISObject popupGroup in Session.Project.Root_PopupScreens)
                {
                    foreach (ISPopupScreen child in popupGroup)
                    {
                        if (child.BaseObject == rtu)
                        {
                            double left = DesktopClientForm.MainForm.Left + (DesktopClientForm.MainForm.Width - child.Width) / 2.0;
                            double top = DesktopClientForm.MainForm.Top + (DesktopClientForm.MainForm.Height - child.Height) / 2.0;
                            Session.OnPopup(this, new PopupArgs(child.ID, true, true, left, top));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Configuration items are hidden without ConfigAllowed; Alarm Queue Settings is always
        /// offered.
        /// </summary>
        private void OnRTUContextMenuOpening(object sender, CancelEventArgs e)
        {
            configurePanelButton.Available = ConfigAllowed;
            virtualizeButton.Available = ConfigAllowed;
            deletePanelButton.Available = ConfigAllowed;
        }

        /// <summary>
        /// Edit and delete are enabled only for a real site at index above 0, never for "All
        /// Sites".
        /// </summary>
        private void OnSiteMenuOpening(object sender, CancelEventArgs e)
        {
            editSiteButton.Enabled = siteCombo.Items.Count > 1 && siteCombo.SelectedIndex > 0;
            deleteSiteButton.Enabled = siteCombo.Items.Count > 1 && siteCombo.SelectedIndex > 0;
        }

        private void OnAddSite(object sender, EventArgs e)
        {
            // Same pattern as adding a driver, with Root_SystemLayout as the parent.
            DesignView.AddAndEditParent = Session.Project.Root_SystemLayout;
            Session.AddNode(Session.Project.Root_SystemLayout.ID, null, 0, 1);
        }

        private void OnEditSite(object sender, EventArgs e)
        {
            if (siteCombo.SelectedIndex != -1 && ((ComboItem)siteCombo.SelectedItem).Value != null)
                Session.EditRequest(((ComboItem)siteCombo.SelectedItem).Value as ISObject);
            else
                MessageBox.Show(DesktopClientForm.MainForm, "Please select a site to edit.");
        }

        private void OnDeleteSite(object sender, EventArgs e)
        {
            if (siteCombo.SelectedIndex != -1 && ((ComboItem)siteCombo.SelectedItem).Value != null)
                DesignView.OnDeleteNode(((ComboItem)siteCombo.SelectedItem).Value as ISSite);
        }

        private void OnConfigSites(object sender, EventArgs e)
        {
            // The button's location is converted from its parent's coordinates to the screen's, so
            // the menu opens at the button.
            Point point = configSitesButton.Parent.PointToScreen(configSitesButton.Location);
            sitesContextMenuStrip.Show(point);
        }

        /// <summary>
        /// Adding an area needs a real site selected; editing or deleting needs a real area.
        /// </summary>
        private void OnAreaMenuOpening(object sender, CancelEventArgs e)
        {
            addAreaButton.Enabled = siteCombo.Items.Count > 1 && siteCombo.SelectedIndex > 0;
            editAreaButton.Enabled = areaCombo.Items.Count > 1 && areaCombo.SelectedIndex > 0;
            deleteAreaButton.Enabled = areaCombo.Items.Count > 1 && areaCombo.SelectedIndex > 0;
        }

        private void OnAddArea(object sender, EventArgs e)
        {
            // The area is added under the selected site, which becomes
            // DesignView.AddAndEditParent.
            if (siteCombo.SelectedIndex != -1 && ((ComboItem)siteCombo.SelectedItem).Value != null)
            {
                DesignView.AddAndEditParent = (ISObject)((ComboItem)siteCombo.SelectedItem).Value;
                Session.AddNode(DesignView.AddAndEditParent.ID, null, 0, 1);
            }
            else
                MessageBox.Show("Please select a site to add an area to.");
        }

        private void OnEditArea(object sender, EventArgs e)
        {
            if (((ComboItem)areaCombo.SelectedItem).Value != null)
                Session.EditRequest(((ComboItem)areaCombo.SelectedItem).Value as ISObject);
            else
                MessageBox.Show(DesktopClientForm.MainForm, "Please select an area to edit.");
        }

        private void OnDeleteArea(object sender, EventArgs e)
        {
            if (((ComboItem)areaCombo.SelectedItem).Value != null)
                DesignView.OnDeleteNode(((ComboItem)areaCombo.SelectedItem).Value as ISArea);
        }

        private void OnConfigAreas(object sender, EventArgs e)
        {
            Point point = configAreasButton.FindForm().PointToClient(configAreasButton.Parent.PointToScreen(configAreasButton.Location));
            areasContextMenuStrip.Show(point);
        }

        /// <summary>
        /// Each size item sets the size and rebuilds; images come from the cache, since only button
        /// sizes change.
        /// </summary>
        private void OnSmall(object sender, EventArgs e)
        {
            CurrentIconSize = IconSize.Small;
            LoadDrivers();
        }

        private void OnMedium(object sender, EventArgs e)
        {
            CurrentIconSize = IconSize.Medium;
            LoadDrivers();
        }

        private void OnLarge(object sender, EventArgs e)
        {
            CurrentIconSize = IconSize.Large;
            LoadDrivers();
        }

        private void OnExtraLarge(object sender, EventArgs e)
        {
            CurrentIconSize = IconSize.ExtraLarge;
            LoadDrivers();
        }

        private void OnReports(object sender, EventArgs e)
        {
            DesktopClientForm.MainForm.ViewChange(DesktopClientForm.MainForm.ReportsView);
        }

        public void OnLeaveView() { }
        public void OnEnterView() { }

        /// <summary>
        /// Walks site, area, RTU and collects normal RTUs with no driver; without a project the
        /// list is empty.
        /// </summary>
        public List<ISRTU> GetOrphanedPanels()
        {
            List<ISRTU> orphaned = new List<ISRTU>();
            if (Session != null && Session.Project != null)
            {
                foreach (ISSite site in Session.Project.Root_SystemLayout)
                    foreach (ISArea area in site)
                        foreach (ISRTU rtu in area)
                            if (rtu.SpecialRTUType == SpecialRTUType.NORMAL_RTU && rtu.Driver == null)
                                orphaned.Add(rtu);
            }
            return orphaned;
        }

        public System.Timers.Timer OrphanedPanelsTimer { get; set; }

        /// <summary>
        /// Creates a new one-shot timer on each call (AutoReset false), so Elapsed fires once, one
        /// second later; the property then refers to the newest timer.
        /// </summary>
        public void StartOrphanedPanelsTimer()
        {
            OrphanedPanelsTimer = new System.Timers.Timer();
            OrphanedPanelsTimer.Interval = 1000;
            OrphanedPanelsTimer.AutoReset = false;
            OrphanedPanelsTimer.Elapsed += OnOrphanedPanelsTimer;
            OrphanedPanelsTimer.Enabled = true;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the button update is
        /// queued to the UI thread with BeginInvoke; the view is reached through the main form
        /// rather than through the sender.
        /// </summary>
        private static void OnOrphanedPanelsTimer(object source, ElapsedEventArgs e)
        {
            DesktopClientForm.MainForm.HardwareManagementView.BeginInvoke(new UpdateOrphanedPanelsButtonDelegate(DesktopClientForm.MainForm.HardwareManagementView.UpdateOrphanedPanelsButton));
        }

        /// <summary>
        /// The button is visible only when orphans exist and enabled only with the
        /// CONFIG_DRIVERS_COMM_PAGE option; it needs Session.User set.
        /// </summary>
        public void UpdateOrphanedPanelsButton()
        {
            List<ISRTU> orphanedRTUs = GetOrphanedPanels();
            orphanedPanelsButton.Visible = orphanedRTUs.Count > 0;
            orphanedPanelsButton.Enabled = Session.User.GetViewOption(UserViewOptions.CONFIG_DRIVERS_COMM_PAGE);
        }

        public delegate void UpdateOrphanedPanelsButtonDelegate();

        /// <summary>
        /// Shows the current orphan list in a modal properties dialog and disposes the dialog after
        /// it closes.
        /// </summary>
        private void OnOrphanedPanels(object sender, EventArgs e)
        {
            OrphanedPanels orphanedPanels = new OrphanedPanels(Session.Project, GetOrphanedPanels());
            PropertiesForm propertiesForm = new PropertiesForm(Session, orphanedPanels, DesktopClientForm.MainForm);
            propertiesForm.ShowDialog();
            propertiesForm.Dispose();
        }

        /// <summary>
        /// Releases the components container, including the menus and tooltip; base.Dispose handles
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all fixed controls and menus and wires their handlers, with layout suspended
        /// until the end. panel.ClientSizeChanged drives PanelSizeChanged, both combos display
        /// ComboItem's Name, and the resize menu is attached to both background panels.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panel = new Panel();
            resizeContextMenuStrip = new ContextMenuStrip(components);
            smallButton = new ToolStripMenuItem();
            mediumButton = new ToolStripMenuItem();
            largeButton = new ToolStripMenuItem();
            extraLargeButton = new ToolStripMenuItem();
            selectionPanel = new FlowLayoutPanel();
            siteLabel = new Label();
            siteCombo = new ComboBox();
            configSitesButton = new Button();
            sitesContextMenuStrip = new ContextMenuStrip(components);
            addSiteButton = new ToolStripMenuItem();
            editSiteButton = new ToolStripMenuItem();
            deleteSiteButton = new ToolStripMenuItem();
            areaLabel = new Label();
            areaCombo = new ComboBox();
            configAreasButton = new Button();
            areasContextMenuStrip = new ContextMenuStrip(components);
            addAreaButton = new ToolStripMenuItem();
            editAreaButton = new ToolStripMenuItem();
            deleteAreaButton = new ToolStripMenuItem();
            addDriverButton = new Button();
            reportsButton = new Button();
            orphanedPanelsButton = new Button();
            driverLayoutPanel = new FlowLayoutPanel();
            driverContextMenuStrip = new ContextMenuStrip(components);
            addPanelButton = new ToolStripMenuItem();
            commMethodsButton = new ToolStripMenuItem();
            addCommMethod = new ToolStripMenuItem();
            enableDriverButton = new ToolStripMenuItem();
            driverPropertiesButton = new ToolStripMenuItem();
            messagesButton = new ToolStripMenuItem();
            deleteDriverButton = new ToolStripMenuItem();
            toolTip = new ToolTip(components);
            panelContextMenuStrip = new ContextMenuStrip(components);
            configurePanelButton = new ToolStripMenuItem();
            alarmQueueSummaryButton = new ToolStripMenuItem();
            virtualizeButton = new ToolStripMenuItem();
            deletePanelButton = new ToolStripMenuItem();
            panel.SuspendLayout();
            resizeContextMenuStrip.SuspendLayout();
            selectionPanel.SuspendLayout();
            sitesContextMenuStrip.SuspendLayout();
            areasContextMenuStrip.SuspendLayout();
            driverContextMenuStrip.SuspendLayout();
            panelContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // panel
            panel.AutoScroll = true;
            panel.AutoSize = true;
            panel.BackColor = SystemColors.ActiveCaption;
            panel.ContextMenuStrip = resizeContextMenuStrip;
            panel.Controls.Add(selectionPanel);
            panel.Controls.Add(driverLayoutPanel);
            panel.Dock = DockStyle.Fill;
            panel.Location = new Point(0, 0);
            panel.Name = "panel";
            panel.Size = new Size(200, 100);
            panel.TabIndex = 0;
            panel.ClientSizeChanged += PanelSizeChanged;
            // resizeContextMenuStrip
            resizeContextMenuStrip.Items.AddRange(new ToolStripItem[] { smallButton, mediumButton, largeButton, extraLargeButton });
            resizeContextMenuStrip.Name = "resizeContextMenuStrip";
            resizeContextMenuStrip.Size = new Size(132, 92);
            smallButton.Name = "smallButton";
            smallButton.Size = new Size(131, 22);
            smallButton.Text = "Small";
            smallButton.Click += OnSmall;
            mediumButton.Name = "mediumButton";
            mediumButton.Size = new Size(131, 22);
            mediumButton.Text = "Medium";
            mediumButton.Click += OnMedium;
            largeButton.Name = "largeButton";
            largeButton.Size = new Size(131, 22);
            largeButton.Text = "Large";
            largeButton.Click += OnLarge;
            extraLargeButton.Name = "extraLargeButton";
            extraLargeButton.Size = new Size(131, 22);
            extraLargeButton.Text = "Extra Large";
            extraLargeButton.Click += OnExtraLarge;
            // selectionPanel
            selectionPanel.AutoSize = true;
            selectionPanel.BackColor = SystemColors.ActiveCaption;
            selectionPanel.Controls.Add(siteLabel);
            selectionPanel.Controls.Add(siteCombo);
            selectionPanel.Controls.Add(configSitesButton);
            selectionPanel.Controls.Add(areaLabel);
            selectionPanel.Controls.Add(areaCombo);
            selectionPanel.Controls.Add(configAreasButton);
            selectionPanel.Controls.Add(addDriverButton);
            selectionPanel.Controls.Add(reportsButton);
            selectionPanel.Controls.Add(orphanedPanelsButton);
            selectionPanel.Location = new Point(3, 3);
            selectionPanel.Name = "selectionPanel";
            selectionPanel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            selectionPanel.Size = new Size(920, 48);
            selectionPanel.TabIndex = 0;
            // siteLabel
            siteLabel.AutoSize = true;
            siteLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            siteLabel.Location = new Point(3, 18);
            siteLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            siteLabel.Name = "siteLabel";
            siteLabel.Size = new Size(39, 16);
            siteLabel.TabIndex = 0;
            siteLabel.Text = "Site:";
            // siteCombo
            siteCombo.DisplayMember = "Name";
            siteCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            siteCombo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            siteCombo.FormattingEnabled = true;
            siteCombo.Location = new Point(48, 13);
            siteCombo.Name = "siteCombo";
            siteCombo.Size = new Size(225, 24);
            siteCombo.TabIndex = 0;
            siteCombo.SelectedIndexChanged += OnSiteChanged;
            // configSitesButton
            configSitesButton.ContextMenuStrip = sitesContextMenuStrip;
            configSitesButton.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            configSitesButton.Location = new Point(301, 13);
            configSitesButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            configSitesButton.Name = "configSitesButton";
            configSitesButton.Size = new Size(30, 24);
            configSitesButton.TabIndex = 0;
            configSitesButton.Text = "...";
            configSitesButton.UseVisualStyleBackColor = true;
            configSitesButton.Click += OnConfigSites;
            // sitesContextMenuStrip
            sitesContextMenuStrip.Items.AddRange(new ToolStripItem[] { addSiteButton, editSiteButton, deleteSiteButton });
            sitesContextMenuStrip.Name = "sitesContextMenuStrip";
            sitesContextMenuStrip.Size = new Size(130, 70);
            sitesContextMenuStrip.Opening += OnSiteMenuOpening;
            addSiteButton.Name = "addSiteButton";
            addSiteButton.Size = new Size(129, 22);
            addSiteButton.Text = "Add Site";
            addSiteButton.Click += OnAddSite;
            editSiteButton.Name = "editSiteButton";
            editSiteButton.Size = new Size(129, 22);
            editSiteButton.Text = "Edit Site";
            editSiteButton.Click += OnEditSite;
            deleteSiteButton.Name = "deleteSiteButton";
            deleteSiteButton.Size = new Size(129, 22);
            deleteSiteButton.Text = "Delete Site";
            deleteSiteButton.Click += OnDeleteSite;
            // areaLabel
            areaLabel.AutoSize = true;
            areaLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            areaLabel.Location = new Point(337, 18);
            areaLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            areaLabel.Name = "areaLabel";
            areaLabel.Size = new Size(45, 16);
            areaLabel.TabIndex = 0;
            areaLabel.Text = "Area:";
            // areaCombo
            areaCombo.DisplayMember = "Name";
            areaCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            areaCombo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            areaCombo.FormattingEnabled = true;
            areaCombo.Location = new Point(388, 13);
            areaCombo.Name = "areaCombo";
            areaCombo.Size = new Size(225, 24);
            areaCombo.TabIndex = 0;
            areaCombo.SelectedIndexChanged += OnAreaChanged;
            // configAreasButton
            configAreasButton.ContextMenuStrip = areasContextMenuStrip;
            configAreasButton.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            configAreasButton.Location = new Point(641, 13);
            configAreasButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            configAreasButton.Name = "configAreasButton";
            configAreasButton.Size = new Size(30, 24);
            configAreasButton.TabIndex = 0;
            configAreasButton.Text = "...";
            configAreasButton.UseVisualStyleBackColor = true;
            configAreasButton.Click += OnConfigAreas;
            // areasContextMenuStrip
            areasContextMenuStrip.Items.AddRange(new ToolStripItem[] { addAreaButton, editAreaButton, deleteAreaButton });
            areasContextMenuStrip.Name = "sitesContextMenuStrip";
            areasContextMenuStrip.Size = new Size(135, 70);
            areasContextMenuStrip.Opening += OnAreaMenuOpening;
            addAreaButton.Name = "addAreaButton";
            addAreaButton.Size = new Size(134, 22);
            addAreaButton.Text = "Add Area";
            addAreaButton.Click += OnAddArea;
            editAreaButton.Name = "editAreaButton";
            editAreaButton.Size = new Size(134, 22);
            editAreaButton.Text = "Edit Area";
            editAreaButton.Click += OnEditArea;
            deleteAreaButton.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            deleteAreaButton.Name = "deleteAreaButton";
            deleteAreaButton.Size = new Size(134, 22);
            deleteAreaButton.Text = "Delete Area";
            deleteAreaButton.Click += OnDeleteArea;
            // addDriverButton
            addDriverButton.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            addDriverButton.Location = new Point(694, 13);
            addDriverButton.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            addDriverButton.Name = "addDriverButton";
            addDriverButton.Size = new Size(100, 24);
            addDriverButton.TabIndex = 0;
            addDriverButton.Text = "Add Driver";
            addDriverButton.UseVisualStyleBackColor = true;
            addDriverButton.Click += OnAddDriver;
            // reportsButton
            reportsButton.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            reportsButton.Location = new Point(807, 13);
            reportsButton.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            reportsButton.Name = "reportsButton";
            reportsButton.Size = new Size(110, 24);
            reportsButton.TabIndex = 0;
            reportsButton.Text = "Reports View";
            reportsButton.UseVisualStyleBackColor = true;
            reportsButton.Click += OnReports;
            // orphanedPanelsButton
            orphanedPanelsButton.BackColor = Color.Salmon;
            orphanedPanelsButton.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            orphanedPanelsButton.Location = new Point(930, 13);
            orphanedPanelsButton.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            orphanedPanelsButton.Name = "orphanedPanelsButton";
            orphanedPanelsButton.Size = new Size(140, 24);
            orphanedPanelsButton.TabIndex = 0;
            orphanedPanelsButton.Text = "Orphaned Panels";
            orphanedPanelsButton.UseVisualStyleBackColor = false;
            orphanedPanelsButton.Click += OnOrphanedPanels;
            // driverLayoutPanel
            driverLayoutPanel.AutoScroll = true;
            driverLayoutPanel.AutoSize = true;
            driverLayoutPanel.ContextMenuStrip = resizeContextMenuStrip;
            driverLayoutPanel.Location = new Point(3, 50);
            driverLayoutPanel.Name = "driverLayoutPanel";
            driverLayoutPanel.Size = new Size(200, 0);
            driverLayoutPanel.TabIndex = 0;
            // driverContextMenuStrip
            driverContextMenuStrip.Items.AddRange(new ToolStripItem[] { addPanelButton, commMethodsButton, enableDriverButton, driverPropertiesButton, messagesButton, deleteDriverButton });
            driverContextMenuStrip.Name = "driverContextMenuStrip";
            driverContextMenuStrip.Size = new Size(162, 136);
            driverContextMenuStrip.Opening += OnDriverContextMenuOpening;
            addPanelButton.Name = "addPanelButton";
            addPanelButton.Size = new Size(161, 22);
            addPanelButton.Text = "Add Panel";
            addPanelButton.Click += OnAddRTU;
            commMethodsButton.DropDownItems.AddRange(new ToolStripItem[] { addCommMethod });
            commMethodsButton.Name = "commMethodsButton";
            commMethodsButton.Size = new Size(161, 22);
            commMethodsButton.Text = "Comm Methods";
            addCommMethod.Name = "addCommMethod";
            addCommMethod.Size = new Size(181, 22);
            addCommMethod.Text = "Add Comm Method";
            addCommMethod.Click += OnAddCommMethod;
            enableDriverButton.Name = "enableDriverButton";
            enableDriverButton.Size = new Size(161, 22);
            enableDriverButton.Text = "Enable Driver";
            enableDriverButton.Click += OnEnableDriver;
            driverPropertiesButton.Name = "driverPropertiesButton";
            driverPropertiesButton.Size = new Size(161, 22);
            driverPropertiesButton.Text = "Driver Properties";
            driverPropertiesButton.Click += OnDriverProperties;
            messagesButton.Name = "messagesButton";
            messagesButton.Size = new Size(161, 22);
            messagesButton.Text = "Messages";
            messagesButton.Click += OnDriverMessages;
            deleteDriverButton.Name = "deleteDriverButton";
            deleteDriverButton.Size = new Size(161, 22);
            deleteDriverButton.Text = "Delete Driver";
            deleteDriverButton.Click += OnDeleteDriver;
            // panelContextMenuStrip
            panelContextMenuStrip.Items.AddRange(new ToolStripItem[] { configurePanelButton, alarmQueueSummaryButton, virtualizeButton, deletePanelButton });
            panelContextMenuStrip.Name = "rtuContextMenuStrip";
            panelContextMenuStrip.Size = new Size(190, 92);
            panelContextMenuStrip.Opening += OnRTUContextMenuOpening;
            configurePanelButton.Name = "configurePanelButton";
            configurePanelButton.Size = new Size(189, 22);
            configurePanelButton.Text = "Quick Config";
            configurePanelButton.Click += OnConfigureRTU;
            alarmQueueSummaryButton.Name = "alarmQueueSummaryButton";
            alarmQueueSummaryButton.Size = new Size(189, 22);
            alarmQueueSummaryButton.Text = "Alarm Queue Settings";
            alarmQueueSummaryButton.Click += OnAlarmQueueSettings;
            virtualizeButton.Name = "virtualizeButton";
            virtualizeButton.Size = new Size(189, 22);
            virtualizeButton.Text = "Virtualize";
            virtualizeButton.Click += OnVirtualizeRTU;
            deletePanelButton.Name = "deletePanelButton";
            deletePanelButton.Size = new Size(189, 22);
            deletePanelButton.Text = "Delete Panel";
            deletePanelButton.Click += OnDeleteRTU;
            // ISHardwareManagementView
            this.Controls.Add(panel);
            this.Dock = DockStyle.Fill;
            this.ForeColor = SystemColors.ActiveCaptionText;
            panel.ResumeLayout(false);
            panel.PerformLayout();
            resizeContextMenuStrip.ResumeLayout(false);
            selectionPanel.ResumeLayout(false);
            selectionPanel.PerformLayout();
            sitesContextMenuStrip.ResumeLayout(false);
            areasContextMenuStrip.ResumeLayout(false);
            driverContextMenuStrip.ResumeLayout(false);
            panelContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
