/*
 * Tests the Activity, Scheduled Events and Documentation views through a DesktopClientForm logged
 * on to the fixture's server. LogOn starts a 50 ms WinForms timer that works on every visible form
 * at each tick: it fills a logon dialog that has no session and passes properties forms to the
 * edit callback before pressing OK. It records every message box's strings and answers Yes only to
 * those mentioning "delete". Tests set edit before pressing a button that opens a properties form,
 * feed events by typing server commands or calling the session's OnMessage, and wait with
 * PumpUntil. Dispose releases the form and its client manager after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Activity, Scheduled Events and Documentation views, from the main window's logon.
    /// </summary>
    public class ActivityTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Instance, non-public binding, used to read message-box fields and to call the form's
        /// OnLogon and ViewChange.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private readonly ServerFixture server;

        /// <summary>
        /// The texts of the message boxes answered by the dialog timer
        /// </summary>
        internal readonly List<string> messages = new List<string>();

        /// <summary>
        /// What the dialog timer does to a properties form's object before it presses OK
        /// </summary>
        internal Action<object> edit = editObject => { };

        /// <summary>
        /// The main window of the test, closed after it
        /// </summary>
        private DesktopClientForm form;

        public ActivityTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Shows the main window, which opens its logon dialog, and shows a view; a timer fills
        /// the logon dialog, presses OK in properties forms, answers Yes to a delete confirmation
        /// and closes other message boxes (keeping the texts of all)
        /// </summary>
        internal DesktopClientForm LogOn(Func<DesktopClientForm, IClientView> view)
        {
            // The form is stored in the field first, so Dispose can release it even if a later
            // step of the logon throws.
            var form = this.form = new DesktopClientForm { ClientSettings = this.server.Settings() };
            // A WinForms timer raises Tick on the UI thread, so the handler can touch the forms
            // directly while PumpUntil or a modal dialog pumps messages.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied with ToList because pressing OK or closing a form
                // changes Application.OpenForms during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    var logon = open as LogonForm;
                    // Only a logon dialog that has no session is filled, so one that has already
                    // logged on is not filled again.
                    if (logon != null && logon.Session == null)
                    {
                        FillLogon(logon);
                    }
                    else if (open is PropertiesForm)
                    {
                        this.edit(((PropertiesForm)open).EditObject);
                        Find<Button>(open, "OK").PerformClick();
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // The box's texts are read from every private string field of the
                        // message-box form, so the list can hold nulls and empty strings.
                        List<string> texts = open.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)).ToList();
                        this.messages.AddRange(texts);
                        Button yes = Find<Button>(open, "Yes") ?? Find<Button>(open, "&Yes");
                        // Yes is pressed only when the box has a Yes button and one of its texts
                        // contains "delete". Any other box is simply closed.
                        if (yes != null && texts.Any(t => t != null && t.Contains("delete")))
                            yes.PerformClick();
                        else
                            open.Close();
                    }
                }
            };
            // The timer lives exactly as long as the form.
            form.Disposed += (sender, e) => timer.Dispose();
            timer.Start();
            form.Show();
            // If showing the form did not log on, OnLogon is called directly, and the timer then
            // fills the dialog it opens.
            if (form.ClientManager == null)
                typeof(DesktopClientForm).GetMethod("OnLogon", Private).Invoke(form, new object[] { form, EventArgs.Empty });
            typeof(DesktopClientForm).GetMethod("ViewChange", Private).Invoke(form, new object[] { view(form) });
            // Texts gathered during logon and the view change are dropped, so each test sees only
            // the messages it caused.
            this.messages.Clear();
            return form;
        }

        public void Dispose()
        {
            // Called by xUnit after each test. ClientManager is null-checked because logon may not
            // have created one.
            if (this.form != null)
            {
                this.form.ClientManager?.Dispose();
                this.form.Dispose();
            }
        }

        /// <summary>
        /// Adds an activity window with the site (and "All Areas") and the kinds given
        /// </summary>
        private static ActivityWindow AddWindow(ISActivityView view, string site, bool reads, bool io)
        {
            var sites = Field<ComboBox>(view, "siteCombo");
            // FindStringExact returns -1 for an unknown site, which leaves no site selected.
            sites.SelectedIndex = sites.FindStringExact(site);
            Field<ComboBox>(view, "areaCombo").SelectedIndex = 0;
            Field<CheckBox>(view, "validReads").Checked = reads;
            Field<CheckBox>(view, "invalidReads").Checked = reads;
            Field<CheckBox>(view, "ioActivity").Checked = io;
            Field<CheckBox>(view, "virtualPanels").Checked = false;
            Field<Button>(view, "addActivityWindowButton").PerformClick();
            // With no kind ticked, the view adds no window and shows a message, so null is
            // returned. Otherwise the new window is the last one in the flow panel.
            return reads || io ? Field<FlowLayoutPanel>(view, "activityLayoutPanel").Controls.OfType<ActivityWindow>().Last() : null;
        }

        private static List<string> Lines(ActivityWindow window)
        {
            // Gives the list box's items as the texts shown, in display order.
            return Field<ListBox>(window, "listBox").Items.Cast<object>().Select(item => item.ToString()).ToList();
        }

        [Fact]
        public void ActivityWindowsShowTheConsoleEventsThatMatchTheirFilters()
        {
            DesktopClientForm form = this.LogOn(f => f.ActivityView);
            ISActivityView view = form.ActivityView;
            var layout = Field<FlowLayoutPanel>(view, "activityLayoutPanel");
            Assert.Null(AddWindow(view, "Site 1", false, false));
            Assert.Contains("Please select at least one type of activity to view.", this.messages);
            Assert.Empty(layout.Controls);

            ActivityWindow site = AddWindow(view, "Site 1", true, true);
            ActivityWindow other = AddWindow(view, "Video Site", true, true);
            // The "All Sites" window with only I/O ticked must get the point change and not the
            // card read.
            ActivityWindow io = AddWindow(view, "All Sites", false, true);
            this.server.Type("high Point 1");
            Assert.True(PumpUntil(() => Lines(io).Count == 1));
            this.server.Type("card \"Reader 1\" 4000000123");
            Assert.True(PumpUntil(() => Lines(site).Count == 2));
            // The card read was typed after "high Point 1" yet sits at index 0, so the newest line
            // comes first in the list.
            Assert.Contains("Reader 1 - Denied - ** Not in database ** (4000000123)", Lines(site)[0]);
            Assert.Contains("Point 1 - High", Lines(site)[1]);
            Assert.Contains("Point 1 - High", Lines(io).Single());
            // The Video Site window stays empty because both events belong to Site 1.
            Assert.Empty(Lines(other));

            var before = site.Size;
            other.OnClose(other, EventArgs.Empty);
            Assert.Equal(new Control[] { site, io }, layout.Controls.Cast<Control>());
            // Closing a window removes it from the layout, and the windows that remain are
            // resized.
            Assert.NotEqual(before, site.Size);

            ISObject node = view.Session.Project.FindChild<ISSite>("Site 1", true);
            ISObject clone = view.Session.Project.Clone(node, false);
            clone.Name = "Main Site";
            // The site is renamed through a saved clone. The window's label then follows as "Main
            // Site - All Areas".
            view.Session.SaveChanges(clone);
            Assert.True(PumpUntil(() => Field<Label>(site, "label1").Text == "Main Site - All Areas"));
        }

        [Fact]
        public void APanelGoingOfflineAndOnlineLeavesTheWindowsWhole()
        {
            DesktopClientForm form = this.LogOn(f => f.ActivityView);
            ISActivityView view = form.ActivityView;
            ActivityWindow io = AddWindow(view, "All Sites", false, true);
            var logged = new List<string>();
            // Any debug output while the panel goes offline and online fails the test.
            form.ClientManager.DebugOutput += (sender, e) => logged.Add(e.Message);
            ISRTU panel = view.Session.Project.FindChild<ISRTU>("Door Panel", true);
            this.server.Type("offline Door Panel");
            Assert.True(PumpUntil(() => !panel.Online));
            this.server.Type("online Door Panel");
            this.server.Type("high Point 1");
            // After the panel is back online, I/O still reaches the window, shown by exactly one
            // line.
            Assert.True(PumpUntil(() => panel.Online && Lines(io).Count == 1));
            Assert.Empty(logged);
        }

        [Fact]
        public void AValidCardReadGoesOnlyToWindowsShowingValidReads()
        {
            DesktopClientForm form = this.LogOn(f => f.ActivityView);
            ISActivityView view = form.ActivityView;
            ActivityWindow reads = AddWindow(view, "All Sites", true, false);
            ActivityWindow io = AddWindow(view, "All Sites", false, true);
            ISReader reader = view.Session.Project.FindChild<ISReader>("Reader 1", true);
            // Delivers a valid read straight to the session's OnMessage, without the server. The
            // reads window shows "Reader 1 - Allowed - Ann Lee (7)".
            view.Session.OnMessage(new CardReadMessage { Time = DateTime.UtcNow, ReaderID = reader.ID, CardNumber = 7, ReadType = CardReadType.Allowed, IsValidRead = true, CardholderName = "Ann Lee" });
            Assert.True(PumpUntil(() => Lines(reads).Count == 1));
            Assert.Contains("Reader 1 - Allowed - Ann Lee (7)", Lines(reads)[0]);
            // Lets any wrong delivery land before the I/O window is checked to be empty.
            Application.DoEvents();
            Assert.Empty(Lines(io));
        }

        [Fact]
        public void ScheduledEventsViewManagesRowsAndEventTypes()
        {
            var notices = new List<DBRowOperation>();
            SessionInfo other = this.server.Logon();
            DesktopClientForm form = this.LogOn(f => f.ScheduledEventsView);
            ISScheduledEventsView view = form.ScheduledEventsView;
            var tree = Field<TreeView>(view, "scheduledEventTree");
            // The second session records row notices, so the order Add, Update, Delete can be
            // asserted.
            other.DBRowAdded += (s, e) => notices.Add(DBRowOperation.Add);
            other.DBRowUpdated += (s, e) => notices.Add(DBRowOperation.Update);
            other.DBRowDeleted += (s, e) => notices.Add(DBRowOperation.Delete);

            Field<Button>(view, "addEventButton").PerformClick();
            // With no event types, Add Event shows a message and adds nothing.
            Assert.Contains("There are no configured scheduled event types.", this.messages);

            // Add Event Type under the starting group; its settings are named in the editor.
            this.edit = o => { if (o is ScheduledEventSettings) ((ScheduledEventSettings)o).Name = "Lockdown"; };
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Event Types");
            Field<Button>(view, "addEventTypeButton").PerformClick();
            Assert.True(PumpUntil(() => tree.Nodes[0].Nodes.Count == 1 && tree.Nodes[0].Nodes[0].Text == "Lockdown"));

            DateTime end = DateTime.Now.AddHours(3);
            // The lambda captures the variable end, not its value, so moving end on by a day later
            // makes the edit press change the event and send Update.
            this.edit = o => { if (o is ScheduledEvent) ((ScheduledEvent)o).EndTime = end; };
            Field<Button>(view, "addEventButton").PerformClick();
            Assert.True(PumpUntil(() => view.ScheduledEvents.Count == 1 && notices.Count == 1));
            Assert.Equal("Lockdown", view.ScheduledEvents[0].Event.Name);

            end = end.AddDays(1);
            var grid = Field<DataGridView>(view, "eventsGridView");
            // Setting CurrentCell selects the row that Edit and Delete act on.
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Field<Button>(view, "editEventButton").PerformClick();
            Assert.True(PumpUntil(() => notices.Count == 2));
            Field<Button>(view, "deleteEventButton").PerformClick();
            Assert.True(PumpUntil(() => view.ScheduledEvents.Count == 0 && notices.Count == 3));
            Assert.Equal(new[] { DBRowOperation.Add, DBRowOperation.Update, DBRowOperation.Delete }, notices.ToArray());

            // Add Group opens the group's properties; a new group takes event types.
            this.edit = o => { if (o is ISPlaceholder) ((ISPlaceholder)o).Name = "Closures"; };
            Field<Button>(view, "addGroupButton").PerformClick();
            Assert.True(PumpUntil(() => tree.Nodes.Count == 2 && tree.Nodes[1].Text == "Closures"));
            tree.SelectedNode = tree.Nodes[1];
            Field<Button>(view, "addEventTypeButton").PerformClick();
            Assert.True(PumpUntil(() => tree.Nodes[1].Nodes.Count == 1));
            tree.SelectedNode = tree.Nodes[1];
            Field<Button>(view, "deleteButton").PerformClick();
            // Deleting the selected "Closures" group, with its event type, leaves only the
            // starting group.
            Assert.True(PumpUntil(() => tree.Nodes.Count == 1));
            other.ClientManager.Dispose();
        }

        [Fact]
        public void DocumentationViewOpensOnlyDocumentsTheUserMayAccess()
        {
            DesktopClientForm form = this.LogOn(f => f.DocumentationView);
            ISDocumentationView view = form.DocumentationView;
            var tree = Field<TreeView>(view, "tree");
            ISPlaceholder manuals = view.Session.Project.FindChild<ISPlaceholder>("Manuals", true);
            // Adds a document under Manuals that has no file behind it, giving the first node 3
            // children.
            view.Session.AddNode(manuals.ID, new ISDocument { Name = "Missing.html" }, 0, 1);
            Assert.True(PumpUntil(() => tree.Nodes[0].Nodes.Count == 3));
            // Asks for the (object, EventArgs) overload by its parameter types, so another
            // OnDoubleClick cannot make the lookup ambiguous.
            MethodInfo doubleClick = typeof(ISDocumentationView).GetMethod("OnDoubleClick", Private, null, new[] { typeof(object), typeof(EventArgs) }, null);
            Func<string, TreeNode> node = name => tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == name);

            tree.SelectedNode = node("Welcome.html");
            doubleClick.Invoke(view, new object[] { tree, EventArgs.Empty });
            // Null and empty strings are ignored, because every private string field of a box is
            // recorded.
            Assert.Empty(this.messages.Where(m => m != null && m.Length > 0));
            Assert.Contains("<h1>Welcome</h1>", File.ReadAllText(view.Session.FilePath((ISObject)node("Welcome.html").Tag)));

            tree.SelectedNode = node("Restricted.html");
            doubleClick.Invoke(view, new object[] { tree, EventArgs.Empty });
            // The restricted document is refused, and the refusal shows up in the recorded texts
            // as "Access Denied".
            Assert.True(PumpUntil(() => this.messages.Contains("Access Denied")));

            tree.SelectedNode = node("Missing.html");
            doubleClick.Invoke(view, new object[] { tree, EventArgs.Empty });
            Assert.True(PumpUntil(() => this.messages.Contains("Could not load documentation file")));

            // An item added to the documentation root goes at the top of the tree.
            view.Session.AddNode(view.Session.Project.Root_Documentation.ID, new ISDocument { Name = "Top.html" }, 0, 1);
            Assert.True(PumpUntil(() => tree.Nodes.Cast<TreeNode>().Any(n => n.Text == "Top.html")));
        }
    }
}
