/*
 * Hosts the main window of a desktop client that switches among a set of view controls after the
 * user logs on through a modal logon dialog. The constructor builds every view once, puts ten of
 * them in the top panel of a horizontal split container and the alarm queue in the bottom panel,
 * then calls ViewChange with no view so only the background image shows. OnShown starts OnLogon,
 * which takes the ClientManager and Session from the dialog, initialises each view and opens the
 * user's default view; the same method also handles logoff. ViewChange is the one place that shows
 * a view, hides the others and recomputes the drop-down menu. Connection-loss, database,
 * informational and card-read events are posted back to the window with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using CaldaVan.CommonUtil;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using CaldaVan.ISMessaging;
using CaldaVan.ProductImages;
using CaldaVan.ISClientDialogs;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Summary description for DesktopClientForm.
    /// </summary>
    public class DesktopClientForm : Form
    {
        /// <summary>
        /// Holds a reference to this form
        /// </summary>
        public static DesktopClientForm MainForm { get; set; }

        /// <summary>
        /// Provides access to the client manager
        /// </summary>
        public ISClientManager ClientManager { get; set; }

        /// <summary>
        /// Provides access to the LoggerBase object to output log information to the Output
        /// Window.
        /// </summary>
        public LoggerBase Logger { get; set; }

        /// <summary>
        /// Provides access to the LoggerBase object to output log information to a file
        /// </summary>
        public LoggerBase FileLogger { get; set; }

        /// <summary>
        /// Provides access to the ISScreen object
        /// </summary>
        private ISScreen Screen { get; set; }

        /// <summary>
        /// Provides access to the ISDraw object
        /// </summary>
        private ISDraw Draw { get; set; }

        /// <summary>
        /// Determines if the LoggerBase object outputs to a debug file
        /// </summary>
        internal bool LogToFile { get; set; }

        /// <summary>
        /// Determines if socket logging is active
        /// </summary>
        internal bool SocketLogging { get; set; }

        /// <summary>
        /// Provides access to the list of IClientView controls
        /// </summary>
        private List<IClientView> Views { get; set; }

        /// <summary>
        /// Provide access to client session.
        /// </summary>
        internal SessionInfo Session { get; set; }

        /// <summary>
        /// Provides access to the SplitContainer
        /// </summary>
        private SplitContainer SplitContainer { get; set; }

        /// <summary>
        /// Provides access to the LogonForm
        /// </summary>
        private LogonForm LogonForm { get; set; }

        /// <summary>
        /// Provides access to the ISLiveView
        /// </summary>
        public ISLiveView LiveView { get; set; }

        /// <summary>
        /// Provides access to the ISBrinenoView
        /// </summary>
        public ISBrinenoView BrinenoView { get; set; }

        /// <summary>
        /// Provides access to the ISAccessManagementView
        /// </summary>
        public ISAccessManagementView AccessManagementView { get; set; }

        /// <summary>
        /// Provides access to the ISHardwareManagementView
        /// </summary>
        public ISHardwareManagementView HardwareManagementView { get; set; }

        /// <summary>
        /// Provides access to the ActivityView
        /// </summary>
        public ISActivityView ActivityView { get; set; }

        /// <summary>
        /// Provides access to the ScheduledEventsView
        /// </summary>
        public ISScheduledEventsView ScheduledEventsView { get; set; }

        /// <summary>
        /// Provides access to the ISDesignView
        /// </summary>
        public ISDesignView DesignView { get; set; }

        /// <summary>
        /// Provides access to the DocumentationView
        /// </summary>
        public ISDocumentationView DocumentationView { get; set; }

        /// <summary>
        /// Provides access to the ReportsView
        /// </summary>
        public ISReportsView ReportsView { get; set; }

        /// <summary>
        /// Provides access to the VideoView
        /// </summary>
        public ISVideoView VideoView { get; set; }

        /// <summary>
        /// Provides access to the AlarmQueue control
        /// </summary>
        public ISAlarmQueue AlarmQueue { get; set; }

        /// <summary>
        /// Provides access to the About Form
        /// </summary>
        public AboutForm AboutForm { get; set; }

        /// <summary>
        /// Returns the height of the forms title bar
        /// </summary>
        public int TitleBarHeight { get; set; }

        /// <summary>
        /// Gets settings to be used by client
        /// </summary>
        public ClientSettings ClientSettings { get; set; }

        /// <summary>
        /// Flag to determine if shutdown action should take place
        /// </summary>
        public bool ConnectionLost { get; set; }

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.StatusStrip statusStrip;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton menuButton;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem liveViewMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem brinenoViewMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem designViewMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem logonMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.Panel backgroundPanel;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem accessManagementViewMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem hardwareManagementViewMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem activityViewMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem scheduledEventsMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem documentationMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem reportsMenuItem;

        /// <summary>
        /// Private components of Form
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem videoViewMenuItem;

        public bool AllowExit
        {
            get
            {
                if (this.ClientManager != null && Session != null && Session.User != null)
                {
                    return Session.User.GetViewOption(UserViewOptions.Exit);
                }
                else
                {
                    return ClientSettings.AllowExit;
                }
            }
        }

        /// <summary>
        /// Static, so it reads through MainForm rather than an instance.
        /// </summary>
        public static bool IsAccessManagementOnly
        {
            get
            {
                // With no main form, session or license information yet, the answer defaults to
                // true.
                if (MainForm == null || MainForm.Session == null || MainForm.Session.LicenseInfo == null)
                    return true;

                // True only for model 1 of either the CaldaVan or the AccessControl brand. For
                // example, an AccessControl license with model 2 gives false, and so does a model
                // 1 license of any other brand.
                return MainForm.Session.LicenseInfo.Brand == LicenseInfoMessage.Brands.CaldaVan && MainForm.Session.LicenseInfo.Model == 1
                    || MainForm.Session.LicenseInfo.Brand == LicenseInfoMessage.Brands.AccessControl && MainForm.Session.LicenseInfo.Model == 1;
            }
        }

        /// <summary>
        /// Reads the logging switch, builds every view and the menu, and leaves the form in its
        /// logged-off state. Logon itself waits for the Shown event.
        /// </summary>
        public DesktopClientForm()
        {
            // Cleared before ReadProductKey so the key is read under the CurrentUser hive passed
            // on the next line.
            ProductInfo.LoadFromBrandedRegistry = false;
            ProductInfo.Current.ReadProductKey(Microsoft.Win32.RegistryHive.CurrentUser, "DesktopClient",
                key =>
                {
                    // The callback may receive a null key, for example when no DesktopClient key
                    // exists for this user. LogToFile then keeps its default of false.
                    if (key != null)
                    {
                        // A missing LogToFile value reads as 0, so file logging is on only when
                        // the stored number is nonzero.
                        LogToFile = (int)key.GetValue("LogToFile", 0) != 0;
                    }
                });

            // Every Logger.Write goes to OutputDebug. That method forwards to the alarm queue once
            // it is created, and to FileLogger when LogToFile is set.
            Logger = new LoggerBase(OutputDebug, null, false);

            // This must follow the registry read, because LogToFile is only set inside that
            // callback.
            if (LogToFile)
            {
                // The log file is placed in the user's Personal folder. It exists only when
                // LogToFile was set, and OutputDebug writes to it under the same condition.
                FileLogger = new LoggerBase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DesktopClientLog.txt"), null, true);
            }

            // Any exception during construction is written to Logger and swallowed. The form can
            // then come up with some views or images missing instead of failing to open.
            try
            {
                Logger.Write("InitializeComponent");
                InitializeComponent();

                // Resets the session state so that AllowExit, OnLogon and ViewChange all see a
                // logged-off client at startup.
                this.ClientManager = null;
                this.Session = null;
                this.Screen = null;
                this.SocketLogging = false;
                this.ConnectionLost = false;

                this.Views = new List<IClientView>();
                this.ClientSettings = new ClientSettings();

                // Publishes this instance for static readers such as IsAccessManagementOnly and
                // for OnAbout, which uses it as the owner of the About window.
                DesktopClientForm.MainForm = this;

                Logger.Write("Creating SplitContainer...");
                // With horizontal orientation, Panel1 is the top area that holds the main views
                // and Panel2 is the bottom strip that holds the alarm queue.
                this.SplitContainer = new SplitContainer();
                this.SplitContainer.Dock = DockStyle.Fill;
                this.SplitContainer.Orientation = Orientation.Horizontal;
                this.SplitContainer.IsSplitterFixed = false;

                Logger.Write("Creating AlarmQueue...");
                // Every view starts hidden. ViewChange is the only code here that makes one
                // visible.
                this.AlarmQueue = new ISAlarmQueue();
                this.AlarmQueue.Dock = DockStyle.Fill;
                this.AlarmQueue.Visible = false;

                Logger.Write("Creating DesignView...");
                this.DesignView = new ISDesignView();
                this.DesignView.Dock = DockStyle.Fill;
                this.DesignView.Visible = false;

                Logger.Write("Creating LiveView...");
                this.LiveView = new ISLiveView();
                this.LiveView.Dock = DockStyle.Fill;
                this.LiveView.Visible = false;

                Logger.Write("Creating BrinenoView...");
                this.BrinenoView = new ISBrinenoView();
                this.BrinenoView.Dock = DockStyle.Fill;
                this.BrinenoView.Visible = false;

                Logger.Write("Creating AccessManagementView...");
                this.AccessManagementView = new ISAccessManagementView();
                this.AccessManagementView.Dock = DockStyle.Fill;
                this.AccessManagementView.Visible = false;

                Logger.Write("Creating HardwareManagementView...");
                this.HardwareManagementView = new ISHardwareManagementView();
                this.HardwareManagementView.Dock = DockStyle.Fill;
                this.HardwareManagementView.Visible = false;

                Logger.Write("Creating ActivityView...");
                this.ActivityView = new ISActivityView();
                this.ActivityView.Dock = DockStyle.Fill;
                this.ActivityView.Visible = false;

                Logger.Write("Creating ScheduledEventsView...");
                this.ScheduledEventsView = new ISScheduledEventsView();
                this.ScheduledEventsView.Dock = DockStyle.Fill;
                this.ScheduledEventsView.Visible = false;

                Logger.Write("Creating DocumentationView...");
                this.DocumentationView = new ISDocumentationView();
                this.DocumentationView.Dock = DockStyle.Fill;
                this.DocumentationView.Visible = false;

                Logger.Write("Creating ReportsView...");
                this.ReportsView = new ISReportsView();
                this.ReportsView.Dock = DockStyle.Fill;
                this.ReportsView.Visible = false;

                Logger.Write("Creating VideoView...");
                this.VideoView = new ISVideoView();
                this.VideoView.Dock = DockStyle.Fill;
                this.VideoView.Visible = false;

                Logger.Write("Creating MenuButton...");
                // Turns off auto-sizing so the drop-down keeps the size set on the next line. The
                // height gives one 40-pixel slot per item, less one: with the fourteen items from
                // InitializeComponent, that is 42 by 520.
                menuButton.DropDown.AutoSize = false;
                menuButton.DropDown.Size = new Size(42, (menuButton.DropDownItems.Count - 1) * 40);
                // Scales item images to 36 by 36 so they fit the 42 by 38 items set in the loop
                // below.
                menuButton.DropDown.ImageScalingSize = new Size(36, 36);

                // Each item is shown as an image only, in a fixed 42 by 38 box. The text set in
                // InitializeComponent is kept, and logonMenuItem's text is later switched between
                // Logon and Logoff.
                foreach (ToolStripItem item in this.menuButton.DropDownItems)
                {
                    item.AutoSize = false;
                    item.Size = new Size(42, 38);
                    item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }

                Logger.Write("Loading Images...");
                this.liveViewMenuItem.Image = Loader.GetImage("menu_live.png");
                this.brinenoViewMenuItem.Image = Loader.GetImage("menu_brineno.png");
                this.accessManagementViewMenuItem.Image = Loader.GetImage("menu_access.png");
                this.hardwareManagementViewMenuItem.Image = Loader.GetImage("menu_hardware.png");
                this.activityViewMenuItem.Image = Loader.GetImage("menu_activity.png");
                this.scheduledEventsMenuItem.Image = Loader.GetImage("menu_sched_event.png");
                this.documentationMenuItem.Image = Loader.GetImage("menu_documentation.png");
                this.reportsMenuItem.Image = Loader.GetImage("menu_reports.png");
                this.videoViewMenuItem.Image = Loader.GetImage("menu_video.png");
                this.designViewMenuItem.Image = Loader.GetImage("menu_design.png");
                this.saveMenuItem.Image = Loader.GetImage("menu_save.png");
                this.logonMenuItem.Image = Loader.GetImage("menu_logon.png");
                this.aboutMenuItem.Image = Loader.GetImage("menu_about.png");
                this.exitMenuItem.Image = Loader.GetImage("menu_exit.png");    

                // Hides Exit from the start when the local settings forbid it. At this point no
                // user is logged on, so AllowExit reads ClientSettings.
                this.exitMenuItem.Visible = AllowExit;
                                
                // This list is what OnLogon, AllowViewChange, ViewChange and the logoff paths
                // iterate. A new view must be added here to be initialised, asked before a switch
                // and notified on logoff.
                Logger.Write("Adding Views to list...");
                this.Views.Add(this.AlarmQueue);
                this.Views.Add(this.AccessManagementView);
                this.Views.Add(this.HardwareManagementView);
                this.Views.Add(this.ActivityView);
                this.Views.Add(this.ScheduledEventsView);
                this.Views.Add(this.LiveView);
                this.Views.Add(this.BrinenoView);
                this.Views.Add(this.DesignView);
                this.Views.Add(this.DocumentationView);
                this.Views.Add(this.ReportsView);
                this.Views.Add(this.VideoView);

                // The alarm queue is the only view placed in Panel2. ViewChange never hides it
                // along with the other views and instead collapses Panel2 when needed.
                Logger.Write("Adding Views to SplitContainer...");
                this.SplitContainer.Panel1.Controls.Add(this.LiveView);
                this.SplitContainer.Panel1.Controls.Add(this.BrinenoView);
                this.SplitContainer.Panel1.Controls.Add(this.AccessManagementView);
                this.SplitContainer.Panel1.Controls.Add(this.HardwareManagementView);
                this.SplitContainer.Panel1.Controls.Add(this.ActivityView);
                this.SplitContainer.Panel1.Controls.Add(this.ScheduledEventsView);
                this.SplitContainer.Panel1.Controls.Add(this.DesignView);
                this.SplitContainer.Panel1.Controls.Add(this.DocumentationView);
                this.SplitContainer.Panel1.Controls.Add(this.ReportsView);
                this.SplitContainer.Panel1.Controls.Add(this.VideoView);
                this.SplitContainer.Panel2.Controls.Add(this.AlarmQueue);
                this.SplitContainer.Visible = false;
                // Keeps the alarm strip sized to the container whenever the container is resized.
                this.SplitContainer.SizeChanged += new EventHandler(this.SplitContainerSizeChanged);

                Logger.Write("Adding SplitContainer to BackgroundPanel...");
                this.backgroundPanel.Controls.Add(this.SplitContainer);

                Logger.Write("Updating Background...");
                // A SystemLogon.jpg in the install folder takes precedence over the built-in
                // image.
                var replacementBackgroundFilename = Path.Combine(ProductInfo.Current.InstallPath, "SystemLogon.jpg");
                if (File.Exists(replacementBackgroundFilename))
                {
                    try
                    {
                        Logger.Write("Loading ReplacementBackground...");
                        var replacementBackground = Image.FromFile(replacementBackgroundFilename);
                        this.backgroundPanel.BackgroundImage = replacementBackground;
                    }
                    catch (Exception ex)
                    {
                        Logger.Write("ReplacementBackground Load failed, " + ex.ToString());
                    }
                }

                // This covers both a missing replacement file and a failed load.
                if (this.backgroundPanel.BackgroundImage == null)
                {
                    Logger.Write("Loading default background image...");
                    this.backgroundPanel.BackgroundImage = Loader.GetImage("SystemLogon.jpg");
                }

                // The control box stays hidden until a logon whose settings make the title bar
                // visible.
                this.ControlBox = false;
                this.Text = ProductInfo.Current.Brand;

                Logger.Write("Changing Views...");
                // With no view and no connection, ViewChange hides the split container and marks
                // every session-dependent menu item unavailable.
                this.ViewChange(null);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
            }

            Logger.Write("DesktopClientForm initialized.");
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Show the logon form modally.
        /// Display the control if the user is correctly authenticated.
        /// </summary>
        private void OnShown(object sender, EventArgs e)
        {
            // Runs after the window is first displayed, so the logon dialog can take this form as
            // its owner.
            this.OnLogon(this, new EventArgs());
        }

        /// <summary>
        /// Keeps the bottom alarm panel about 150 pixels tall on larger containers, and splits the
        /// height in half on small ones.
        /// </summary>
        private void SplitContainerSizeChanged(object sender, EventArgs e)
        {
            // Skips zero-sized layouts, for example while the form is minimised, where setting a
            // splitter distance would be meaningless.
            if (this.SplitContainer.Height > 0 && this.SplitContainer.Width > 0)
            {
                if (this.SplitContainer.Height > 200)
                {
                    // For example, a height of 600 puts the splitter at 450, which leaves 150
                    // pixels for Panel2.
                    this.SplitContainer.SplitterDistance = this.SplitContainer.Height - 150;
                }
                else
                {
                    // For example, a height of 180 is at or below the 200 threshold, so the
                    // splitter goes to 90 and each panel gets half.
                    this.SplitContainer.SplitterDistance = this.SplitContainer.Height / 2;
                }
            }
        }

        /// <summary>
        /// Subscribed to the client manager's ConnectionLoss event in OnLogon. It may run on a
        /// thread other than the window's, which is why it uses BeginInvoke for the follow-up
        /// actions.
        /// </summary>
        internal void OnConnectionLoss(object sender, ErrorArgs args)
        {
            // Marks the loss only when a session or client manager existed. OnExit, OnFormClosing
            // and OnLogon read this flag to skip their confirmation prompts, and each clears it
            // when done.
            this.ConnectionLost = (this.Session != null || this.ClientManager != null);

            if (this.Session != null && this.Session.Computer != null)
            {
                // The workstation's configured shutdown action decides the response. Any action
                // other than the three cases listed here does nothing further.
                switch (this.Session.Computer.ShutdownAction)
                {
                    case ShutdownActions.Exit:
                        // Posts OnExit to the window thread. Because ConnectionLost is set, OnExit
                        // closes without the view check, and OnFormClosing skips its confirmation
                        // if AllowExit permits closing.
                        this.BeginInvoke(new OnExitDelegate(OnExit), new object[] { this, new EventArgs() });
                        break;
                    case ShutdownActions.LogoffGroup:
                    case ShutdownActions.LogoffWorkstation:
                        // Posts OnLogon to the window thread. With ConnectionLost set, it takes
                        // the logoff branch without asking the user.
                        this.BeginInvoke(new OnLogonDelegate(OnLogon), new object[] { this, new EventArgs() });
                        break;
                }
            }
        }

        /// <summary>
        /// Toggles between logon and logoff. It is reached from the menu, from OnShown, from
        /// OnConnectionLoss and recursively after a group logoff.
        /// </summary>
        private void OnLogon(object sender, System.EventArgs e)
        {
            // The logon branch runs only when no loss is pending and there is no connected client
            // manager. Otherwise control falls through to the logoff branch.
            if (!this.ConnectionLost && (this.ClientManager == null || !this.ClientManager.Connected))
            {
                var logonForm = new LogonForm(this.ClientSettings);

                // When the dialog is cancelled, nothing is stored. Session stays as it was, and
                // the exit menu item is still refreshed at the end of the method.
                if (logonForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Events are wired to this new manager and session. They are not unsubscribed
                    // on logoff, because the manager is disposed and both references are dropped
                    // there.
                    ClientManager = logonForm.ClientManager;
                    ClientManager.ConnectionLoss += OnConnectionLoss;
                    ClientManager.DebugOutput += OutputDebug;
                    Session = logonForm.Session;

                    Session.DBError += OnDBError;
                    Session.ClientInformational += OnClientInformational;
                    Session.Activity += OnCardActivity;

                    // The user's logon settings for this computer decide three things together:
                    // whether the control box is shown, whether the caption shows the product and
                    // project names, and whether TitleBarHeight counts the system caption height
                    // or is 0.
                    this.ControlBox = Session.User.CurrentLogon(Session.Computer).TitleBarVisible;
                    this.Text = Session.User.CurrentLogon(Session.Computer).TitleBarVisible ? (ProductInfo.Current.ProductName + " - " + logonForm.Session.Project.Name) : string.Empty;
                    this.TitleBarHeight = Session.User.CurrentLogon(Session.Computer).TitleBarVisible ? SystemInformation.CaptionHeight : 0;

                    foreach (var view in this.Views)
                    {
                        // Each view receives the same session and debug callback, plus references
                        // to LiveView and DesignView. Init runs once per logon, before any view is
                        // shown.
                        view.Init(Session, LiveView, DesignView, OutputDebug);
                    }

                    // Asks the alarm queue to load the alarm-message layout for this session.
                    // Guid.Empty is passed as the second RefreshArgs value.
                    this.AlarmQueue.OnRefresh(this, new RefreshArgs(Session.IMLayout.ID, Guid.Empty));

                    IClientView defaultView = null;
                    // Maps the user's default view type to a view control. A type with no matching
                    // case leaves defaultView null, so ViewChange keeps the split container
                    // hidden.
                    switch (Session.User.DefaultLogon.View)
                    {
                        case ViewTypeEnum.LiveView:
                            defaultView = LiveView;
                            break;
                        case ViewTypeEnum.BrinenoView:
                            defaultView = BrinenoView;
                            break;
                        case ViewTypeEnum.DesignView:
                            defaultView = DesignView;
                            break;
                        case ViewTypeEnum.AccessManagementView:
                            defaultView = AccessManagementView;
                            break;
                        case ViewTypeEnum.DocumentationView:
                            defaultView = DocumentationView;
                            break;
                        case ViewTypeEnum.ReportsView:
                            defaultView = ReportsView;
                            break;
                        case ViewTypeEnum.HardwareManagementView:
                            defaultView = HardwareManagementView;
                            break;
                        case ViewTypeEnum.ActivityView:
                            defaultView = ActivityView;
                            break;
                        case ViewTypeEnum.ScheduledEventsView:
                            defaultView = ScheduledEventsView;
                            break;
                        case ViewTypeEnum.VideoView:
                            defaultView = VideoView;
                            break;
                    }

                    // Switches from the logged-off background color to the normal control color.
                    // The logoff branch sets it back to black.
                    backgroundPanel.BackColor = SystemColors.Control;

                    ViewChange(defaultView);
                }

                // Offers backup setup only to a user with the Design view option who has access to
                // the setup root, and only while that root reports backup as not yet complete. The
                // checks short-circuit, so the message box appears only when every earlier check
                // passes.
                if (Session != null &&
                    Session.User != null &&
                    Session.Project != null &&
                    Session.User.GetViewOption(UserViewOptions.Design) &&
                    Session.HasAccess(Session.Project.Root_Setup) &&
                    !Session.Project.Root_Setup.BackupSetupComplete &&
                    MessageBox.Show(this, "Backup has not been configured. Do you wish to do so now?", Session.ProductInfo.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Answering yes opens the setup root for editing in the design view, keyed by
                    // its ID and the current session ID.
                    DesignView.BeginEdit(this, new RefreshArgs(Session.Project.Root_Setup.ID, Session.SessionID));
                }
            }
            else if (this.ConnectionLost || (AllowViewChange() && Session != null && MessageBox.Show(new Form() { TopMost = true }, "Are you sure you want to logoff?", Session.ProductInfo.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                // The logoff branch is reached when the connection was lost, or when every view
                // allows leaving and the user confirms. The confirmation box is owned by a new
                // top-most form.
                backgroundPanel.BackColor = Color.Black;

                // Read before Session is set to null below. A LogoffGroup shutdown action leads
                // straight back to a new logon dialog.
                bool inGroup = this.Session.Computer.ShutdownAction == ShutdownActions.LogoffGroup;

                foreach (var view in this.Views)
                {
                    // Each view releases its per-session state before the client manager it
                    // depends on is disconnected.
                    view.OnLogoff();
                }

                this.ControlBox = false;
                this.Text = string.Empty;

                // The manager is disconnected, disposed and dropped before Session is cleared.
                // ViewChange then sees connected as false and hides everything.
                this.ClientManager.Disconnect();
                this.ClientManager.Dispose();
                this.ClientManager = null;
                Session = null;

                ViewChange(null);

                if (inGroup)
                {
                    // Cleared so that the recursive OnLogon takes the logon-dialog branch instead
                    // of logging off again.
                    ConnectionLost = false;
                    OnLogon(sender, e);
                }
            }

            // Runs after either branch, or after neither. The exit item's state follows the new
            // logon state, and any pending connection-loss mark is cleared.
            this.exitMenuItem.Enabled = AllowExit;
            this.exitMenuItem.Visible = AllowExit;
            ConnectionLost = false;
        }

        /// <summary>
        /// Handles the session's Activity event. Only card reads at this workstation's card-add
        /// reader lead to any action.
        /// </summary>
        private void OnCardActivity(object sender, MessageArgs e)
        {
            if (e.Message is CardReadMessage)
            {
                var cardRead = e.Message as CardReadMessage;
                // A reader ID that is not found in the project yields null, and the read is
                // ignored.
                var reader = Session.Project.FindNode<ISReader>(cardRead.ReaderID);
                if (reader != null)
                {
                    if (reader == Session.Computer.CardAddReader)
                    {
                        // Only cards the system reports as new, or as missing from the database,
                        // start the add-personnel flow. Known cards presented at the add reader
                        // are ignored.
                        if (cardRead.ReadType == CardReadType.AllowedNewToSystem || cardRead.NotInDatabase)
                        {
                            // Posted to the window thread, because the event can arrive on another
                            // thread and the handler switches views.
                            this.BeginInvoke(new OnCardAddReaderDelegate(OnCardAddReader), new object[] { cardRead });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to access management and pre-fills a new personnel record from the card read.
        /// If a view refuses the switch, the call to OnAddPersonnel is still made.
        /// </summary>
        public void OnCardAddReader(CardReadMessage cardRead)
        {
            OnAccessManagementView(this, new EventArgs());
            var newTokenInfo = new[] {
                new ColumnInfo(
                  "card_number",
                  FieldType.Int64,
                  0,
                  true,
                  false,
                  UpdateFlags.None),
                new ColumnInfo(
                  "site_code",
                  FieldType.Int64,
                  0,
                  true,
                  false,
                  UpdateFlags.None),
                new ColumnInfo(
                  "card_format",
                  FieldType.Int32,
                  0,
                  true,
                  false,
                  UpdateFlags.None) };
            // Card number and site code are widened to long to match their Int64 columns. The
            // format is passed unchanged for its Int32 column.
            var newTokenValues = new object[] { (long)cardRead.CardNumber, (long)cardRead.SiteCode, cardRead.Format };
            this.AccessManagementView.TokensTab.OnAddPersonnel(newTokenInfo, newTokenValues);
        }

        private void OnLiveView(object sender, System.EventArgs e)
        {
            ViewChange(this.LiveView);
        }

        private void OnBrinenoView(object sender, System.EventArgs e)
        {
            ViewChange(this.BrinenoView);
        }

        internal void OnAccessManagementView(object sender, System.EventArgs e)
        {
            ViewChange(this.AccessManagementView);
        }

        private void OnDesignView(object sender, System.EventArgs e)
        {
            ViewChange(this.DesignView);
        }

        private void OnHardwareManagementView(object sender, System.EventArgs e)
        {
            ViewChange(this.HardwareManagementView);
        }

        private void OnActivityView(object sender, System.EventArgs e)
        {
            ViewChange(this.ActivityView);
        }

        private void OnScheduledEventsView(object sender, System.EventArgs e)
        {
            ViewChange(this.ScheduledEventsView);
        }

        private void OnDocumentationView(object sender, System.EventArgs e)
        {
            ViewChange(this.DocumentationView);
        }

        private void OnReportsView(object sender, System.EventArgs e)
        {
            ViewChange(this.ReportsView);
        }

        private void OnVideoView(object sender, System.EventArgs e)
        {
            ViewChange(this.VideoView);
        }

        /// <summary>
        /// Saves pending design changes. The menu item is only enabled while the design view is
        /// current.
        /// </summary>
        private void OnSave(object sender, System.EventArgs e)
        {
            this.Session.SaveChanges(null);
        }

        private void OnAbout(object sender, System.EventArgs e)
        {
            // Reuses the existing About window if one is already open. The reference is only
            // assigned here, in the else branch.
            if (this.AboutForm != null)
            {
                this.AboutForm.Activate();
            }
            else
            {
                // Before logon no session exists, so AboutForm is built with a null license.
                LicenseInfoMessage license = null;
                if (this.Session != null)
                {
                    license = this.Session.LicenseInfo;
                }

                this.AboutForm = new AboutForm(license);
                this.AboutForm.Show(DesktopClientForm.MainForm);
            }
        }

        /// <summary>
        /// Close raises OnFormClosing, which applies AllowExit and asks for confirmation unless the
        /// connection was lost.
        /// </summary>
        private void OnExit(object sender, System.EventArgs e)
        {
            if (this.ConnectionLost || AllowViewChange()) // always exit if connection lost
            {
                Close();
            }

            ConnectionLost = false;
        }

        /// <summary>
        /// Returns false as soon as any view vetoes leaving, for example because of unsaved edits.
        /// It returns true when the list is empty, as it is after OnFormClosing clears it.
        /// </summary>
        private bool AllowViewChange()
        {
            foreach (var view in this.Views)
            {
                if (!view.ViewChangeAllowed())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes newView the visible view, or shows nothing when it is null or the client is not
        /// connected. It then recomputes the menu for that state.
        /// </summary>
        internal void ViewChange(IClientView newView)
        {
            #region Check Unsaved

            // A veto leaves the current view, the menu and the layout unchanged.
            if (!AllowViewChange())
            {
                return;
            }

            #endregion

            // Layout is suspended on the container and both panels while views are toggled, and
            // resumed in reverse order at the end.
            SplitContainer.SuspendLayout();
            SplitContainer.Panel1.SuspendLayout();
            SplitContainer.Panel2.SuspendLayout();

            if (newView != null)
            {
                ((Panel)newView).Size = SplitContainer.Panel1.Size;
            }

            // When not connected, the conditions on the menu items below short-circuit before
            // Session is read.
            bool connected = this.ClientManager != null && this.ClientManager.Connected;

            // The split container is shown only when there is a view to show and a live
            // connection. Logoff and startup pass null, so only the background panel remains.
            SplitContainer.Visible = newView != null && connected;

            if (this.SplitContainer.Visible)
            {
                newView.Visible = true;

                // The IMVisible logon setting controls both whether the alarm queue is shown and
                // whether Panel2 is collapsed and hidden, or expanded and shown.
                this.AlarmQueue.Visible = this.Session.User.CurrentLogon(this.Session.Computer).IMVisible;
                if (!this.Session.User.CurrentLogon(this.Session.Computer).IMVisible)
                {
                    this.SplitContainer.Panel2Collapsed = true;
                    this.SplitContainer.Panel2.Hide();
                }
                else
                {
                    this.SplitContainer.Panel2Collapsed = false;
                    this.SplitContainer.Panel2.Show();
                }

                // Every view other than the alarm queue and the new one is hidden and told it is
                // left. OnLeaveView is called on each of them, even views that were already
                // hidden.
                foreach (var view in this.Views)
                {
                    if (view != AlarmQueue && view != newView)
                    {
                        view.Visible = false;
                        view.OnLeaveView();
                    }
                }

                if (newView != null)
                {
                    newView.OnEnterView();
                }
            }

            // Enabled greys out the item for the view that is already current. Available removes
            // an item the user's view options do not allow.
            this.liveViewMenuItem.Enabled = connected && LiveView != newView;
            this.liveViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.LiveView);

            this.brinenoViewMenuItem.Enabled = connected && BrinenoView != newView;
            this.brinenoViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.BrinenoView);

            // Access management also needs the AccessControl license module, but only for Enabled.
            // An unlicensed user with the view option sees the item greyed out.
            this.accessManagementViewMenuItem.Enabled = connected && AccessManagementView != newView && Session.LicenseInfo.LicenseModules.Contains(LicenseInfoMessage.Modules.AccessControl);
            this.accessManagementViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.AccessManagementView);

            this.hardwareManagementViewMenuItem.Enabled = connected && HardwareManagementView != newView;
            this.hardwareManagementViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.HardwareManagementView);

            this.activityViewMenuItem.Enabled = connected && ActivityView != newView;
            this.activityViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.ActivityView);

            this.scheduledEventsMenuItem.Enabled = connected && ScheduledEventsView != newView;
            this.scheduledEventsMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.ScheduledEventsView);

            this.designViewMenuItem.Enabled = connected && DesignView != newView;
            this.designViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.Design);

            // Save exists only in the design view. It is both enabled and shown only while
            // DesignView is current.
            this.saveMenuItem.Enabled = connected && DesignView == newView;
            this.saveMenuItem.Available = this.saveMenuItem.Enabled;

            this.documentationMenuItem.Enabled = connected && DocumentationView != newView;
            this.documentationMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.DocumentationView);

            this.reportsMenuItem.Enabled = connected && ReportsView != newView;
            this.reportsMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.ReportsView);

            // Video needs the Video license module for both Enabled and Available, so without that
            // module the item is hidden entirely.
            this.videoViewMenuItem.Enabled = connected && VideoView != newView && Session.LicenseInfo.LicenseModules.Contains(LicenseInfoMessage.Modules.Video);
            this.videoViewMenuItem.Available = connected && Session.User.GetViewOption(UserViewOptions.VideoView) && Session.LicenseInfo.LicenseModules.Contains(LicenseInfoMessage.Modules.Video);

            this.exitMenuItem.Enabled = AllowExit;
            this.exitMenuItem.Available = AllowExit;

            // Shrinks the drop-down to 40 pixels per available item. For example, with 4 of the 14
            // items unavailable, the height becomes 10 × 40 = 400.
            int menuActiveItemCount = menuButton.DropDownItems.Count;
            foreach (ToolStripMenuItem menuItem in menuButton.DropDownItems)
            {
                if (!menuItem.Available)
                {
                    menuActiveItemCount--;
                }
            }

            menuButton.DropDown.Size = new Size(42, menuActiveItemCount * 40);
            // The same menu item starts both logon and logoff through OnLogon, so its label
            // follows the connection state.
            this.logonMenuItem.Text = connected ? "Logoff" : "Logon";

            SplitContainer.Panel1.ResumeLayout();
            SplitContainer.Panel2.ResumeLayout();
            SplitContainer.ResumeLayout();
        }

        /// <summary>
        /// Handles every close request. It cancels when AllowExit forbids exiting, closes without
        /// asking after a connection loss, and otherwise asks only when every view allows leaving.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!AllowExit)
            {
                e.Cancel = true;
            }
            else if (this.ConnectionLost || (AllowViewChange() && MessageBox.Show(new Form() { TopMost = true }, "Are you sure you want to exit?", ProductInfo.Current.Brand, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                // Views release their session state before ViewChange(null) hides them and resets
                // the menu.
                foreach (var view in this.Views)
                {
                    view.OnLogoff();
                }

                ViewChange(null);

                // After the references are dropped and the list is cleared, OutputDebug stops
                // forwarding to the alarm queue, and later view checks see an empty list.
                AlarmQueue = null;
                LiveView = null;
                Views.Clear();

                // The client manager is disposed whether or not it is still connected, and only
                // disconnected first when it is.
                if (this.ClientManager != null)
                {
                    if (this.ClientManager.Connected)
                    {
                        this.ClientManager.Disconnect();
                    }

                    this.ClientManager.Dispose();
                    this.ClientManager = null;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows database errors reported by the session. It is subscribed in OnLogon.
        /// </summary>
        public void OnDBError(object sender, DBErrorArgs args)
        {
            // The session raises its events on the reading thread; boxes are shown on this window's.
            if (InvokeRequired)
            {
                // Re-posts itself with the same arguments, so the second call takes the branch
                // below on the window thread.
                BeginInvoke(new EventHandler<DBErrorArgs>(OnDBError), sender, args);
                return;
            }
            // The box has no owner, so it is not tied to this form.
            MessageBox.Show(args.ToString() + Environment.NewLine + Environment.NewLine, "Database Error");
        }

        public void OnClientInformational(object sender, ClientInformationalArgs args)
        {
            // Same marshaling as OnDBError: the call is re-posted to the window thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<ClientInformationalArgs>(OnClientInformational), sender, args);
                return;
            }
            // Messages marked Speak produce no box here.
            if (!args.Speak)
            {
                MessageBox.Show(args.Message + Environment.NewLine + Environment.NewLine, "Informational");
            }
        }

        /// <summary>
        /// Matches AlarmQueue.AddDebugText, so OutputDebug can post text to it through BeginInvoke.
        /// </summary>
        public delegate void AddDebugTextDelegate(string output);

        /// <summary>
        /// The sink for Logger and for the client manager's DebugOutput. It can be called from any
        /// thread and before the alarm queue exists.
        /// </summary>
        private void OutputDebug(object sender, LogMessageArgs args)
        {
            // Created guards BeginInvoke, which needs a window handle. Messages logged before the
            // alarm queue is created, or after it is released on close, do not reach it.
            if (this.AlarmQueue != null && this.AlarmQueue.Created)
            {
                // A newline is added to each message, so entries are separated in the alarm
                // queue's debug text.
                this.AlarmQueue.BeginInvoke(new AddDebugTextDelegate(this.AlarmQueue.AddDebugText), new object[] { args.Message + Environment.NewLine });
            }

            if (LogToFile)
            {
                // FileLogger exists whenever LogToFile is true, because both are set up together
                // in the constructor.
                FileLogger.Write(args.Message);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer-owned components before the base Form cleanup runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesktopClientForm));
            this.statusStrip = new StatusStrip();
            this.menuButton = new ToolStripDropDownButton();
            this.liveViewMenuItem = new ToolStripMenuItem();
            this.brinenoViewMenuItem = new ToolStripMenuItem();
            this.accessManagementViewMenuItem = new ToolStripMenuItem();
            this.hardwareManagementViewMenuItem = new ToolStripMenuItem();
            this.activityViewMenuItem = new ToolStripMenuItem();
            this.scheduledEventsMenuItem = new ToolStripMenuItem();
            this.designViewMenuItem = new ToolStripMenuItem();
            this.saveMenuItem = new ToolStripMenuItem();
            this.documentationMenuItem = new ToolStripMenuItem();
            this.reportsMenuItem = new ToolStripMenuItem();
            this.videoViewMenuItem = new ToolStripMenuItem();
            this.logonMenuItem = new ToolStripMenuItem();
            this.aboutMenuItem = new ToolStripMenuItem();
            this.exitMenuItem = new ToolStripMenuItem();
            this.backgroundPanel = new Panel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.AllowMerge = false;
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.menuButton });
            this.statusStrip.Location = new Point(0, 768);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(1280, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // menuButton
            // 
            this.menuButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.menuButton.DropDownItems.AddRange(new ToolStripItem[] {
            this.liveViewMenuItem,
            this.brinenoViewMenuItem,
            this.accessManagementViewMenuItem,
            this.hardwareManagementViewMenuItem,
            this.activityViewMenuItem,
            this.scheduledEventsMenuItem,
            this.designViewMenuItem,
            this.saveMenuItem,
            this.documentationMenuItem,
            this.reportsMenuItem,
            this.videoViewMenuItem,            
            this.logonMenuItem,
            this.aboutMenuItem,
            this.exitMenuItem});
            this.menuButton.Image = ((Image)(resources.GetObject("menuButton.Image")));
            this.menuButton.ImageTransparentColor = Color.Magenta;
            this.menuButton.Name = "menuButton";
            this.menuButton.Size = new Size(51, 20);
            this.menuButton.Text = "Menu";
            // 
            // liveViewMenuItem
            // 
            this.liveViewMenuItem.AutoToolTip = true;
            this.liveViewMenuItem.Enabled = false;
            this.liveViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.liveViewMenuItem.Name = "liveViewMenuItem";
            this.liveViewMenuItem.Size = new Size(227, 22);
            this.liveViewMenuItem.Text = "Live View";
            this.liveViewMenuItem.Click += new EventHandler(this.OnLiveView);
            // 
            // brinenoViewMenuItem
            // 
            this.brinenoViewMenuItem.AutoToolTip = true;
            this.brinenoViewMenuItem.Enabled = false;
            this.brinenoViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.brinenoViewMenuItem.Name = "brinenoViewMenuItem";
            this.brinenoViewMenuItem.Size = new Size(227, 22);
            this.brinenoViewMenuItem.Text = "Brineno View";
            this.brinenoViewMenuItem.Click += new EventHandler(this.OnBrinenoView);
            // 
            // accessManagementViewMenuItem
            // 
            this.accessManagementViewMenuItem.AutoToolTip = true;
            this.accessManagementViewMenuItem.Enabled = false;
            this.accessManagementViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.accessManagementViewMenuItem.Name = "accessManagementViewMenuItem";
            this.accessManagementViewMenuItem.Size = new Size(227, 22);
            this.accessManagementViewMenuItem.Text = "Access Management View";
            this.accessManagementViewMenuItem.Click += new EventHandler(this.OnAccessManagementView);
            // 
            // hardwareManagementViewMenuItem
            // 
            this.hardwareManagementViewMenuItem.AutoToolTip = true;
            this.hardwareManagementViewMenuItem.Enabled = false;
            this.hardwareManagementViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.hardwareManagementViewMenuItem.Name = "hardwareManagementViewMenuItem";
            this.hardwareManagementViewMenuItem.Size = new Size(227, 22);
            this.hardwareManagementViewMenuItem.Text = "Hardware Management View";
            this.hardwareManagementViewMenuItem.Click += new EventHandler(this.OnHardwareManagementView);
            // 
            // activityViewMenuItem
            // 
            this.activityViewMenuItem.AutoToolTip = true;
            this.activityViewMenuItem.Enabled = false;
            this.activityViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.activityViewMenuItem.Name = "activityViewMenuItem";
            this.activityViewMenuItem.Size = new Size(227, 22);
            this.activityViewMenuItem.Text = "Activity View";
            this.activityViewMenuItem.Click += new EventHandler(this.OnActivityView);
            // 
            // scheduledEventsMenuItem
            // 
            this.scheduledEventsMenuItem.AutoToolTip = true;
            this.scheduledEventsMenuItem.Enabled = false;
            this.scheduledEventsMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.scheduledEventsMenuItem.Name = "scheduledEventsMenuItem";
            this.scheduledEventsMenuItem.Size = new Size(227, 22);
            this.scheduledEventsMenuItem.Text = "Scheduled Events";
            this.scheduledEventsMenuItem.Click += new EventHandler(this.OnScheduledEventsView);
            // 
            // designViewMenuItem
            // 
            this.designViewMenuItem.AutoToolTip = true;
            this.designViewMenuItem.Enabled = false;
            this.designViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.designViewMenuItem.Name = "designViewMenuItem";
            this.designViewMenuItem.Size = new Size(227, 22);
            this.designViewMenuItem.Text = "Design View";
            this.designViewMenuItem.Click += new EventHandler(this.OnDesignView);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.AutoToolTip = true;
            this.saveMenuItem.Enabled = false;
            this.saveMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.Size = new Size(227, 22);
            this.saveMenuItem.Text = "Save";
            this.saveMenuItem.Visible = false;
            this.saveMenuItem.Click += new EventHandler(this.OnSave);

            // 
            // documentationMenuItem
            // 
            this.documentationMenuItem.AutoToolTip = true;
            this.documentationMenuItem.Enabled = false;
            this.documentationMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.documentationMenuItem.Name = "documentationMenuItem";
            this.documentationMenuItem.Size = new Size(227, 22);
            this.documentationMenuItem.Text = "Documentation";
            this.documentationMenuItem.Click += new EventHandler(this.OnDocumentationView);
            // 
            // reportsMenuItem
            // 
            this.reportsMenuItem.AutoToolTip = true;
            this.reportsMenuItem.Enabled = false;
            this.reportsMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.reportsMenuItem.Name = "reportsMenuItem";
            this.reportsMenuItem.Size = new Size(227, 22);
            this.reportsMenuItem.Text = "Reports";
            this.reportsMenuItem.Click += new EventHandler(this.OnReportsView);
            // 
            // videoViewMenuItem
            // 
            this.videoViewMenuItem.AutoToolTip = true;
            this.videoViewMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.videoViewMenuItem.Name = "videoViewMenuItem";
            this.videoViewMenuItem.Size = new Size(227, 22);
            this.videoViewMenuItem.Text = "Video View";
            this.videoViewMenuItem.Click += new EventHandler(this.OnVideoView);
            // 
            // logonMenuItem
            // 
            this.logonMenuItem.AutoToolTip = true;
            this.logonMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.logonMenuItem.Name = "logonMenuItem";
            this.logonMenuItem.Size = new Size(227, 22);
            this.logonMenuItem.Text = "Logon";
            this.logonMenuItem.Click += new EventHandler(this.OnLogon);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.AutoToolTip = true;
            this.aboutMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Size = new Size(227, 22);
            this.aboutMenuItem.Text = "About";
            this.aboutMenuItem.Click += new EventHandler(this.OnAbout);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.AutoToolTip = true;
            this.exitMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Size = new Size(227, 22);
            this.exitMenuItem.Text = "Exit";
            this.exitMenuItem.Click += new EventHandler(this.OnExit);
            // 
            // backgroundPanel
            // 
            this.backgroundPanel.BackColor = SystemColors.ActiveCaptionText;
            this.backgroundPanel.BackgroundImageLayout = ImageLayout.Zoom;
            this.backgroundPanel.CausesValidation = false;
            this.backgroundPanel.Dock = DockStyle.Fill;
            this.backgroundPanel.Location = new Point(0, 0);
            this.backgroundPanel.Name = "backgroundPanel";
            this.backgroundPanel.Size = new Size(1280, 768);
            this.backgroundPanel.TabIndex = 5;
            // 
            // DesktopClientForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(1280, 790);
            this.Controls.Add(this.backgroundPanel);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DesktopClientForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "CaldaVan";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.Load += new EventHandler(this.OnLoad);
            this.Shown += new EventHandler(OnShown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Used with BeginInvoke to run OnCardAddReader on the window thread.
        /// </summary>
        public delegate void OnCardAddReaderDelegate(CardReadMessage cardRead);
        /// <summary>
        /// Lets OnConnectionLoss post OnExit to the window thread.
        /// </summary>
        private delegate void OnExitDelegate(object sender, EventArgs e);
        /// <summary>
        /// Lets OnConnectionLoss post OnLogon to the window thread.
        /// </summary>
        private delegate void OnLogonDelegate(object sender, EventArgs e);
    }
}
