/*
 * Tests the Hardware Management view of a main window that the fixture's server logs on, by
 * clicking its real controls and waiting with PumpUntil until the project tree, the board or the
 * server output shows the result. The constructor must log on before the view and session are
 * read, and it routes every object handed to a properties form into the edited list, which the
 * checks search by ID. Private controls, menus and event fields are reached by reflection under
 * their field names. Server state such as a panel's online status is shared by the class's tests,
 * so tests put it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISTree;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Hardware Management view, from the main window's logon (through ActivityTests.LogOn):
    /// its board, its buttons and menus, and the Messages window of a driver.
    /// </summary>
    public sealed class HardwareTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// One instance is shared by all tests of the class; tests type console commands into it
        /// and read its Output.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// Logs the main window on and answers its dialogs
        /// </summary>
        private readonly ActivityTests host;

        private readonly ISHardwareManagementView view;

        private readonly SessionInfo session;

        /// <summary>
        /// The objects of the properties forms that opened, in order
        /// </summary>
        private readonly List<object> edited = new List<object>();

        /// <summary>
        /// The view is taken from the form that LogOn returns, and the session from the view.
        /// Replacing host.edit afterwards means properties forms record their object instead of
        /// being shown.
        /// </summary>
        public HardwareTests(ServerFixture server)
        {
            this.server = server;
            this.host = new ActivityTests(server);
            this.view = this.host.LogOn(form => form.HardwareManagementView).HardwareManagementView;
            this.session = this.view.Session;
            this.host.edit = editObject => this.edited.Add(editObject);
        }

        public void Dispose()
        {
            this.host.Dispose();
        }

        /// <summary>
        /// Looked up again on each read, so a test sees the current child named "Driver 1" rather
        /// than a cached one.
        /// </summary>
        private ISDriver Driver1
        {
            get { return this.session.Project.Root_Drivers.GetChild<ISDriver>("Driver 1"); }
        }

        private ISRTU DoorPanel
        {
            get { return this.session.Project.FindChild<ISRTU>("Door Panel", true); }
        }

        /// <summary>
        /// Reads a non-public instance field of the view by name and casts it. A misspelt name
        /// makes GetField return null and GetValue throw; a wrong T throws InvalidCastException.
        /// </summary>
        private T Field<T>(string name)
        {
            return (T)typeof(ISHardwareManagementView).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.view);
        }

        /// <summary>
        /// Opens a context menu on a node's button (once it is on the board) and clicks an item
        /// </summary>
        private void Click(ISObject node, string menu, string item)
        {
            Button button = null;
            // Waits until the node's button is on the board and keeps it for the menu.
            Assert.True(PumpUntil(() => (button = this.view.FindButton(node)) != null));
            ContextMenuStrip strip = this.Field<ContextMenuStrip>(menu);
            // Mono sets the menu's SourceControl only for a right-click on the button itself.
            typeof(ContextMenuStrip).GetField("source_control", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(strip, button);
            // The menu is opened at the button's corner before the item is clicked and closed
            // afterwards, so the item's handler runs while the menu belongs to this button.
            strip.Show(button, Point.Empty);
            this.Field<ToolStripMenuItem>(item).PerformClick();
            strip.Close();
        }

        /// <summary>
        /// Whether a properties form opened for the node (or its copy)
        /// </summary>
        private bool Edited(ISObject node)
        {
            // Matching by ID rather than by reference counts a clone: a form opened on a copy of
            // Driver 1 still makes Edited(Driver1) true.
            return this.edited.OfType<ISObject>().Any(editObject => editObject.ID == node.ID);
        }

        private void SelectSite(string name)
        {
            ComboBox sites = this.Field<ComboBox>("siteCombo");
            // First throws if no site has the name. The index is taken from view.Sites, so the
            // combo's items must be in the same order as that list.
            sites.SelectedIndex = this.view.Sites.IndexOf(this.view.Sites.First(site => site.Name == name));
        }

        [Fact]
        public void BoardListsDriversFilteredBySiteAndArea()
        {
            Assert.True(PumpUntil(() => this.view.FindButton(this.DoorPanel) != null));
            this.SelectSite("Site 1");
            // Driver 1 has no button while the board is filtered to Site 1.
            Assert.Null(this.view.FindButton(this.Driver1));
            this.SelectSite("Hardware Site");
            // Choosing Hardware Site is expected to fill the area combo with Hardware Area.
            Assert.Equal("Hardware Area", this.Field<ComboBox>("areaCombo").Text);
            Assert.NotNull(this.view.FindButton(this.DoorPanel));

            // A rebuild disposes the old buttons.
            Button old = this.view.FindButton(this.Driver1);
            // Switching to small buttons rebuilds the board: the new button is 32 by 32 and the
            // one held before is disposed.
            this.Field<ToolStripMenuItem>("smallButton").PerformClick();
            Assert.Equal(new Size(32, 32), this.view.FindButton(this.Driver1).Size);
            Assert.True(old.IsDisposed);
        }

        [Fact]
        public void AddsDriverPanelAndCommMethodThenRefusesToEnableAndDeletes()
        {
            // The `?? new` gives a throwaway object to the assignment that doesn't apply, so one
            // hook sets the type on whichever of AddDriver or AddCommMethod arrives.
            this.host.edit = editObject =>
            {
                this.edited.Add(editObject);
                (editObject as AddDriver ?? new AddDriver(new List<string>())).DriverType = "CaldaVan Access Driver";
                (editObject as AddCommMethod ?? new AddCommMethod(new List<string>())).CommMethodType = "Serial";
            };
            // Every 50 ms, accepts the first visible AddPanelForm; with none open the
            // null-conditional calls do nothing. It is disposed once the panel and comm method
            // exist.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) => Application.OpenForms.OfType<AddPanelForm>().FirstOrDefault(f => f.Visible)?.AcceptButton?.PerformClick();
            timer.Start();
            ISDriver driver = null;
            this.Field<Button>("addDriverButton").PerformClick();
            // The new driver is named after its type. edited[0] being AddDriver shows the type
            // dialog came before the driver's properties form.
            Assert.True(PumpUntil(() => (driver = this.session.Project.Root_Drivers.GetChild<ISDriver>("CaldaVan Access Driver")) != null && this.Edited(driver)));
            Assert.IsType<AddDriver>(this.edited[0]);

            this.SelectSite("Hardware Site");
            // Click waits for the driver's button, which is expected on the Hardware Site board.
            this.Click(driver, "driverContextMenuStrip", "addPanelButton");
            Assert.True(PumpUntil(() => driver.RTUList.Count == 1 && this.view.FindButton(driver.RTUList[0]) != null));
            this.Click(driver, "driverContextMenuStrip", "addCommMethod");
            // driver.Count is its child count, so one comm method now exists and its properties
            // form opened.
            Assert.True(PumpUntil(() => driver.Count == 1 && this.Edited(driver[0])));
            timer.Dispose();

            this.Click(driver, "driverContextMenuStrip", "enableDriverButton");
            // The unconfigured Serial comm method blocks enabling; the refusal text is collected
            // in host.messages.
            Assert.Contains("This driver cannot be enabled because the Comm Method 'Serial' has not been configured.", this.host.messages);
            // Once enabled (elsewhere), it can be disabled whatever its comm methods.
            var enabled = (ISDriver)this.session.Project.Clone(driver, false);
            enabled.IsEnabled = true;
            this.session.SaveChanges(enabled);
            Assert.True(PumpUntil(() => driver.IsEnabled));
            this.Click(driver, "driverContextMenuStrip", "enableDriverButton");
            Assert.True(PumpUntil(() => !driver.IsEnabled));
            this.Click(driver.RTUList[0], "panelContextMenuStrip", "deletePanelButton");
            Assert.True(PumpUntil(() => driver.RTUList.Count == 0));
            this.Click(driver, "driverContextMenuStrip", "deleteDriverButton");
            // After deletion the driver has no parent, so its button is looked up by ID.
            Assert.True(PumpUntil(() => driver.Parent == null && this.view.FindButton(driver.ID) == null));
        }

        [Fact]
        public void DriverAndPanelCommandsWorkOnTheBoard()
        {
            this.Click(this.Driver1, "driverContextMenuStrip", "driverPropertiesButton");
            Assert.True(PumpUntil(() => this.Edited(this.Driver1)));
            this.Click(this.Driver1, "driverContextMenuStrip", "enableDriverButton");
            Assert.True(PumpUntil(() => !this.Driver1.IsEnabled));
            this.Click(this.Driver1, "driverContextMenuStrip", "enableDriverButton");
            Assert.True(PumpUntil(() => this.Driver1.IsEnabled));

            this.Click(this.DoorPanel, "panelContextMenuStrip", "virtualizeButton");
            // The image check compares by reference, relying on GetImage returning the same Image
            // object for a name.
            Assert.True(PumpUntil(() => this.DoorPanel.Virtual && this.view.FindButton(this.DoorPanel)?.BackgroundImage == this.view.GetImage("hmv_rtu_virtual_end.png")));
            this.Click(this.DoorPanel, "panelContextMenuStrip", "virtualizeButton");
            Assert.True(PumpUntil(() => !this.DoorPanel.Virtual));
            this.Click(this.DoorPanel, "panelContextMenuStrip", "configurePanelButton");
            Assert.True(PumpUntil(() => this.Edited(this.DoorPanel)));
            this.Click(this.DoorPanel, "panelContextMenuStrip", "alarmQueueSummaryButton");
            // The alarm queue summary arrives through the edit hook as an AlarmQueueSummary
            // object.
            Assert.True(PumpUntil(() => this.edited.OfType<AlarmQueueSummary>().Any()));
        }

        [Fact]
        public void PanelGoingOfflineAndOnlineChangesItsImage()
        {
            Assert.True(PumpUntil(() => this.view.FindButton(this.DoorPanel) != null));
            // The console command changes the panel's status on the server; the button image
            // follows it.
            this.server.Type("offline Door Panel");
            Assert.True(PumpUntil(() => this.view.FindButton(this.DoorPanel)?.BackgroundImage == this.view.GetImage("hmv_rtu_offline_end.png")));
            this.server.Type("online Door Panel");
            Assert.True(PumpUntil(() => this.view.FindButton(this.DoorPanel)?.BackgroundImage == this.view.GetImage("hmv_rtu_online_end.png")));
        }

        [Fact]
        public void ClickingAPanelOpensItsStatusPopup()
        {
            Button button = null;
            Assert.True(PumpUntil(() => (button = this.view.FindButton(this.DoorPanel)) != null));
            // A click on a panel button opens a PopUpForm on the panel's status screen; it is
            // closed so later tests find no stray popup.
            button.PerformClick();
            PopUpForm popup = null;
            Assert.True(PumpUntil(() => (popup = Application.OpenForms.OfType<PopUpForm>().FirstOrDefault()) != null));
            Assert.Equal("Door Panel Status", popup.PopupScreen.Name);
            popup.Close();
        }

        [Fact]
        public void OrphanedPanelsButtonListsPanelsWithoutADriver()
        {
            Button orphaned = this.Field<Button>("orphanedPanelsButton");
            Assert.True(PumpUntil(() => orphaned.Visible));
            orphaned.PerformClick();
            // Single throws unless exactly one OrphanedPanels object was recorded. Panel 1 is
            // expected among its Panels by ValueName.
            Assert.Contains(this.session.Project.FindChild<ISRTU>("Panel 1", true).ValueName, this.edited.OfType<OrphanedPanels>().Single().Panels);
        }

        [Fact]
        public void MessagesWindowConnectsShowsTheDriversMessagesAndDisconnects()
        {
            this.Click(this.Driver1, "driverContextMenuStrip", "messagesButton");
            MessagesForm messages = null;
            Assert.True(PumpUntil(() => (messages = Application.OpenForms.OfType<MessagesForm>().FirstOrDefault()) != null));
            var output = (TextBox)messages.GetType().GetField("outputTextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(messages);
            Assert.True(PumpUntil(() => output.Text.Contains("Messages window connected to driver \"Driver 1\"")));
            // A batch longer than the box's cap replaces the old text.
            string batch = new string('x', 40000) + Environment.NewLine;
            messages.OutputText(batch);
            // Trace: 40000 characters plus a newline exceed the box's cap, so the connect line is
            // gone and the text equals the batch exactly.
            Assert.True(PumpUntil(() => output.Text == batch));
            this.server.Type("offline Door Panel");
            Assert.True(PumpUntil(() => output.Text.Contains("panel \"Door Panel\": offline")));
            // Puts the panel back online for the class's other tests, which share the server.
            this.server.Type("online Door Panel");
            messages.Close();
            // Closing the window is expected to send a disconnect that shows in the server's
            // Output, read under a lock on that list.
            Assert.True(PumpUntil(() => { lock (this.server.Output) { return this.server.Output.Contains("Messages window disconnected"); } }));
            // The closed window no longer hears the session's driver query replies.
            var replies = (Delegate)typeof(SessionInfo).GetField("DriverQueryResponse", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.session);
            Assert.DoesNotContain(replies?.GetInvocationList() ?? new Delegate[0], handler => handler.Target == messages);
        }

        [Fact]
        public void SitesAndAreasAreAddedEditedAndDeletedFromTheirButtons()
        {
            this.Field<ToolStripMenuItem>("editSiteButton").PerformClick();
            // Editing with no site selected only shows this message.
            Assert.Contains("Please select a site to edit.", this.host.messages);
            this.Field<ToolStripMenuItem>("addSiteButton").PerformClick();
            ISSite site = null;
            // The new site must be in the tree under the system layout, have had a properties form
            // and appear in the view's site list.
            Assert.True(PumpUntil(() => (site = this.session.Project.Root_SystemLayout.GetChild<ISSite>("New Site")) != null && this.Edited(site) && this.view.Sites.Any(item => item.Value == site)));
            this.SelectSite("New Site");
            this.Field<ToolStripMenuItem>("addAreaButton").PerformClick();
            // Areas goes from 1 to 2 here and back to 1 on deletion, so one entry stays that is
            // not the site's area. Index 1 selects the new area.
            Assert.True(PumpUntil(() => site.Count == 1 && this.Edited(site[0]) && this.view.Areas.Count == 2));
            this.Field<ComboBox>("areaCombo").SelectedIndex = 1;
            this.Field<ToolStripMenuItem>("editAreaButton").PerformClick();
            // Two edits of the area's ID: one when it was added, one from editAreaButton.
            Assert.True(PumpUntil(() => this.edited.OfType<ISObject>().Count(node => node.ID == site[0].ID) == 2));
            this.Field<ToolStripMenuItem>("deleteAreaButton").PerformClick();
            Assert.True(PumpUntil(() => site.Count == 0 && this.view.Areas.Count == 1));
            this.Field<ToolStripMenuItem>("deleteSiteButton").PerformClick();
            // The deleted site loses its parent and leaves the view's site list.
            Assert.True(PumpUntil(() => site.Parent == null && this.view.Sites.All(item => item.Value != site)));
        }
    }
}
