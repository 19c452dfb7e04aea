/*
 * Runs the desktop client's Access Sets, Holidays & Time Zones and Tokens tabs end to end against
 * the fixture's server. Each test logs on through its own TokensTests instance, selects a tab and
 * presses buttons or invokes non-public handlers by reflection. It then waits with PumpUntil until
 * the tree views or the session's objects show the change. The tree helpers walk every node depth
 * first and match by text prefix, and confirmations are checked in the messages that TokensTests
 * records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TokensTests;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Access Management view's Access Sets and Holidays &amp; Time Zones tabs, and the
    /// download of AccessRightsForm (logged on and shown as in TokensTests, whose helpers these
    /// tests use).
    /// </summary>
    public class AccessSetsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Instance, non-public binding, used by Invoke and by the OnDragDrop call to reach
        /// handlers that the controls do not expose publicly.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Used for a second logon in the test that follows a change from another client.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// Logs on and answers the message boxes (TokensTests' dialog timer)
        /// </summary>
        private readonly TokensTests tokens;

        public AccessSetsTests(ServerFixture server)
        {
            this.server = server;
            // xUnit builds a new class instance for every test, so every test gets a new
            // TokensTests with empty messages and its own answerYes and dialog callbacks.
            this.tokens = new TokensTests(server);
        }

        /// <summary>
        /// Logs on and shows a tab of the Access Management view
        /// </summary>
        private DesktopClientForm Open(Func<ISAccessManagementView, TabPage> tab)
        {
            DesktopClientForm form = this.tokens.LogOn();
            // The selector picks the TabPage from the view, so a caller can name a tab before it
            // holds the view.
            form.AccessManagementView.TabControl.SelectedTab = tab(form.AccessManagementView);
            return form;
        }

        /// <summary>
        /// Yields each node before its children, recursing depth first. For a panel with two doors
        /// the order is panel, then first door, then second door.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes))
                    yield return child;
            }
        }

        private static TreeNode Node(TreeView tree, string text)
        {
            // Matches a prefix, not the whole text, and takes the first hit in depth-first order.
            // It returns null when nothing matches, which the tests use to confirm a deletion.
            // "Founders Day (" therefore finds a node whose text goes on after the name.
            return All(tree.Nodes).FirstOrDefault(n => n.Text.StartsWith(text));
        }

        private static void Select(TreeView tree, string text)
        {
            tree.SelectedNode = Node(tree, text);
            // Fails at once when no node starts with the text, so a later button never acts on an
            // empty selection.
            Assert.NotNull(tree.SelectedNode);
        }

        /// <summary>
        /// The property page that opens for a node of type T
        /// </summary>
        private static PropertiesForm Page<T>(string name = null)
        {
            PropertiesForm page = null;
            // Polls the open forms for a PropertiesForm whose edited object is a T and, when a
            // name is given, whose ISObject name equals it. The assignment inside the lambda keeps
            // the form that was found. Because of the cast, a name may be passed only when T is an
            // ISObject.
            Assert.True(PumpUntil(() => (page = Application.OpenForms.OfType<PropertiesForm>().FirstOrDefault(p => p.EditObject is T && (name == null || ((ISObject)p.EditObject).Name == name))) != null));
            return page;
        }

        private static void Invoke(object target, string method, params object[] args)
        {
            // Looks the method up by name on the target's runtime type. When no method matches,
            // GetMethod returns null, so a misspelt name fails with a NullReferenceException.
            target.GetType().GetMethod(method, Private).Invoke(target, args);
        }

        private static ISAccessPanelRTU Panel(DesktopClientForm form)
        {
            // Gives the panel whose DownloadAccessEntriesRequired, DownloadHolidaysRequired and
            // DownloadTimeZonesRequired flags the download tests read.
            return form.AccessManagementView.Session.Project.FindChild<ISAccessPanelRTU>("Access Panel 1", true);
        }

        /// <summary>
        /// Adds an access set through the session; returns its ID once the view has it
        /// </summary>
        private static Guid AddSet(DesktopClientForm form, string name, bool downloadRequired)
        {
            SessionInfo session = form.AccessManagementView.Session;
            Guid id = Guid.NewGuid();
            // Writes a row into the main database's "AllAccessSet" table through the session,
            // bypassing the tab's buttons. The row has a new id, the name and the
            // download_required flag, in the same order as the columns.
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "AllAccessSet",
                new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid), new ColumnInfo("name", FieldType.String), new ColumnInfo("download_required", FieldType.Boolean) },
                new List<object> { id, name, downloadRequired });
            // The row reaches the view only after a round trip to the server, so the helper waits
            // until AccessSets contains the id before returning it.
            Assert.True(PumpUntil(() => form.AccessManagementView.AccessSets.Any(s => s.ID == id)));
            return id;
        }

        [Fact]
        public void AccessEntriesAreListedByPanelAndAddedEditedAndDeleted()
        {
            DesktopClientForm form = this.Open(v => v.AccessSetsTab);
            AccessSetsTab tab = form.AccessManagementView.AccessSetsTab;
            var entries = Find<TreeView>(tab, "AccessEntriesTree");
            // The single site and area give way to the panel.
            Assert.Equal("Access Panel 1", entries.Nodes[0].Text);
            // Take(2) checks only the first two doors under the panel, so further entries there do
            // not break the test.
            Assert.Equal(new[] { "Front Door", "Back Door" }, entries.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).Take(2).ToArray());

            entries.SelectedNode = entries.Nodes[0];
            Click(tab, "addAccessEntryButton");
            PropertiesForm page = Page<ISAccessEntry>();
            ((ISObject)page.EditObject).Name = "Side Door";
            Find<Button>(page, "OK").PerformClick();
            // The added entry appears only after the server answers, so the tree is polled instead
            // of read at once.
            Assert.True(PumpUntil(() => Node(entries, "Side Door") != null));

            Select(entries, "Side Door");
            Click(tab, "editAccessEntryButton");
            // Edit followed by Cancel leaves the entry unchanged. Delete then acts on the node
            // that is still selected.
            Find<Button>(Page<ISAccessEntry>("Side Door"), "Cancel").PerformClick();
            Click(tab, "deleteAccessEntryButton");
            Assert.True(PumpUntil(() => Node(entries, "Side Door") == null));
            Close(form);
        }

        [Fact]
        public void AccessSetIsAddedEditedAndDeletedAndASecondClientFollows()
        {
            DesktopClientForm form = this.Open(v => v.AccessSetsTab);
            AccessSetsTab tab = form.AccessManagementView.AccessSetsTab;
            var sets = Find<TreeView>(tab, "AccessSetsTree");
            // A second session with its own ISAccessManagementView, hosted in a plain Form, plays
            // another client. Init is given the session and null for the other three arguments.
            SessionInfo second = this.server.Logon();
            var other = new ISAccessManagementView();
            var host = new Form();
            host.Controls.Add(other);
            host.Show();
            other.Init(second, null, null, null);
            // The card number suffix keeps this set's name apart from sets that other tests create
            // on the same server.
            string name = "Lobby " + NewCard();
            Func<AccessSet> otherSet = () => other.AccessSets.FirstOrDefault(s => s.Name == name);

            Click(tab, "addAccessSetButton");
            AccessSetForm edit = tab.AccessSetForms.Single();
            // While a set form is open, the view refuses a change of view.
            Assert.False(form.AccessManagementView.ViewChangeAllowed());
            Find<TextBox>(edit, "name").Text = name;
            var available = Find<TreeView>(edit, "availableTree");
            Select(available, "Front Door");
            // Front Door is assigned with the "-->" button and Back Door with a double-click, so
            // both paths are covered and the set ends up with 2 entries.
            Click(edit, "-->");
            Select(available, "Back Door");
            Invoke(available, "OnDoubleClick", EventArgs.Empty);
            Click(edit, "OK");
            Assert.True(PumpUntil(() => Node(sets, name) != null && Node(sets, name).Nodes.Count == 2));
            // The second client must also see 2 entries, which shows the change travelled through
            // the server.
            Assert.True(PumpUntil(() => otherSet() != null && otherSet().AccessEntries.Count == 2));

            Select(sets, name);
            Click(tab, "editAccessSetButton");
            edit = tab.AccessSetForms.Single();
            var assigned = Find<TreeView>(edit, "assignedTree");
            Select(assigned, "Back Door");
            // Double-clicking Back Door in the assigned tree removes it, leaving 1 entry.
            Invoke(assigned, "OnDoubleClick", EventArgs.Empty);
            Click(edit, "OK");
            // The changed entries make the set's cards due for a download.
            Assert.True(PumpUntil(() => otherSet().AccessEntries.Count == 1 && otherSet().DownloadRequired && Node(sets, name).Nodes.Count == 1));

            Select(sets, name);
            Click(tab, "deleteAccessSetButton");
            Assert.True(PumpUntil(() => Node(sets, name) == null && otherSet() == null));
            // The delete confirmation was shown and its text recorded.
            Assert.Contains(this.tokens.messages, m => m.Contains("delete this access set"));
            host.Dispose();
            second.ClientManager.Dispose();
            Close(form);
        }

        [Fact]
        public void DownloadSendsTheRequiredDownloadsOrSaysThereAreNoneAndDownloadsAssignedCards()
        {
            DesktopClientForm form = this.Open(v => v.AccessSetsTab);
            AccessSetsTab tab = form.AccessManagementView.AccessSetsTab;
            // The fixture's panel starts with an access-entry download pending. The first press
            // clears it without a message, and the second finds nothing to send and says so.
            Assert.True(Panel(form).DownloadAccessEntriesRequired);
            Click(tab, "DownloadAccessEntriesButton");
            Assert.True(PumpUntil(() => !Panel(form).DownloadAccessEntriesRequired));
            Assert.Empty(this.tokens.messages);
            Click(tab, "DownloadAccessEntriesButton");
            Assert.True(PumpUntil(() => this.tokens.messages.Contains("No changes detected. To download all Access Entries, please go to the Panel.")));

            string name = "Cards " + NewCard();
            // The set is created with download_required true, so the "download assigned cards"
            // press has a flag to clear.
            Guid id = AddSet(form, name, true);
            var sets = Find<TreeView>(tab, "AccessSetsTree");
            Assert.True(PumpUntil(() => Node(sets, name) != null));
            Select(sets, name);
            // Makes the dialog answer Yes to the question whose text contains "download all
            // cards".
            this.tokens.answerYes = text => text.Contains("download all cards");
            Click(tab, "downloadAssignedCardsButton");
            Assert.True(PumpUntil(() => !form.AccessManagementView.AccessSets.Single(s => s.ID == id).DownloadRequired));
            Close(form);
        }

        [Fact]
        public void DraggingAnAccessEntryOntoAnAccessSetLinksThem()
        {
            DesktopClientForm form = this.Open(v => v.AccessSetsTab);
            AccessSetsTab tab = form.AccessManagementView.AccessSetsTab;
            string name = "Drop " + NewCard();
            AddSet(form, name, false);
            var sets = Find<TreeView>(tab, "AccessSetsTree");
            Assert.True(PumpUntil(() => Node(sets, name) != null));

            Select(Find<TreeView>(tab, "AccessEntriesTree"), "Front Door");
            Rectangle bounds = Node(sets, name).Bounds;
            // The drop point lies two pixels inside the set node's bounds. It is converted to
            // screen coordinates because DragEventArgs carries screen positions.
            Point drop = sets.PointToScreen(new Point(bounds.X + 2, bounds.Y + 2));
            // The drop reaches the tab through the tree's DragDrop event.
            typeof(Control).GetMethod("OnDragDrop", Private).Invoke(sets, new object[] { new DragEventArgs(new DataObject(), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move) });
            Assert.True(PumpUntil(() => Node(sets, name).Nodes.Cast<TreeNode>().Any(n => n.Text == "Front Door")));
            Close(form);
        }

        [Fact]
        public void HolidaysAreAddedEditedDeletedAndDownloaded()
        {
            DesktopClientForm form = this.Open(v => v.HolidaysAndTimeZonesTab);
            HolidaysAndTimeZonesTab tab = form.AccessManagementView.HolidaysAndTimeZonesTab;
            var holidays = Find<TreeView>(tab, "holidaysTree");
            // Holiday node texts carry more after the name, so holiday lookups use the "Name ("
            // prefix.
            Assert.NotNull(Node(holidays, "New Year ("));

            Click(tab, "addHolidayButton");
            PropertiesForm page = Page<ISHoliday>();
            ((ISObject)page.EditObject).Name = "Founders Day";
            Find<Button>(page, "OK").PerformClick();
            Assert.True(PumpUntil(() => Node(holidays, "Founders Day (") != null));

            Select(holidays, "Founders Day");
            Click(tab, "editHolidayButton");
            Find<Button>(Page<ISHoliday>("Founders Day"), "Cancel").PerformClick();
            Click(tab, "deleteHolidayButton");
            Assert.True(PumpUntil(() => Node(holidays, "Founders Day") == null));

            Click(tab, "downloadHolidaysButton");
            // The first download clears the panel's holiday flag. The second press then reports
            // that there are no changes.
            Assert.True(PumpUntil(() => !Panel(form).DownloadHolidaysRequired));
            Click(tab, "downloadHolidaysButton");
            Assert.True(PumpUntil(() => this.tokens.messages.Contains("No changes detected. To download all Holidays, please go to the Panel.")));
            Close(form);
        }

        [Fact]
        public void TimeZonesAreAddedEditedDeletedAndDownloadedAndNeedAnAccessPanel()
        {
            DesktopClientForm form = this.Open(v => v.HolidaysAndTimeZonesTab);
            HolidaysAndTimeZonesTab tab = form.AccessManagementView.HolidaysAndTimeZonesTab;
            var zones = Find<TreeView>(tab, "timeZonesTree");
            // One panel type: its time zones are the top level, with their intervals below.
            Assert.Equal("Business Hours", zones.Nodes[0].Text);
            Assert.Equal("Mon-Fri 08:00-17:00", zones.Nodes[0].Nodes[0].Text);

            Click(tab, "addTimeZoneButton");
            PropertiesForm page = Page<ISTimeZone>();
            ((ISObject)page.EditObject).Name = "Night Shift";
            Find<Button>(page, "OK").PerformClick();
            Assert.True(PumpUntil(() => Node(zones, "Night Shift") != null));

            Select(zones, "Night Shift");
            Click(tab, "editTimeZoneButton");
            Find<Button>(Page<ISTimeZone>("Night Shift"), "Cancel").PerformClick();
            Click(tab, "deleteTimeZoneButton");
            Assert.True(PumpUntil(() => Node(zones, "Night Shift") == null));

            Click(tab, "downloadTimeZonesButton");
            Assert.True(PumpUntil(() => !Panel(form).DownloadTimeZonesRequired));
            Click(tab, "downloadTimeZonesButton");
            Assert.True(PumpUntil(() => this.tokens.messages.Contains("No changes detected. To download all Time Zones, please go to the Panel.")));

            // Time zones per panel (in the local copy): the tree lists the sites, each whole.
            ISSetup setup = form.AccessManagementView.Session.Project.Root_Setup;
            // GlobalTimeZones is switched off only while LoadTimeZones rebuilds the tree, then set
            // back straight away. The tree keeps the per-site layout while the local project
            // returns to its earlier setting.
            setup.GlobalTimeZones = false;
            Invoke(tab, "LoadTimeZones");
            setup.GlobalTimeZones = true;
            // With per-panel time zones, the top-level nodes are exactly the names of the sites
            // under the system layout, in order.
            Assert.Equal(form.AccessManagementView.Session.Project.Root_SystemLayout.Children.Select(site => site.Name), zones.Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Without an access panel (no panel type in the local copy) there is nothing to add to.
            ISObject root = form.AccessManagementView.Session.Project.Root_TimeZones;
            ISObject type = root[0];
            // The panel type is taken out of the time-zone root before the add handler runs and is
            // put back at index 0. It is restored before the message is awaited, so the project is
            // whole again even if that wait fails.
            root.RemoveChild(type);
            Invoke(tab, "OnAddTimeZone", tab, EventArgs.Empty);
            root.AddChild(type, 0);
            Assert.True(PumpUntil(() => this.tokens.messages.Contains("You need to add an access control panel first.")));
            Close(form);
        }

        [Fact]
        public void AssignAccessRightsWithDownloadTickedDownloadsTheSetsCards()
        {
            DesktopClientForm form = this.Open(v => v.TokensTab);
            TokensTab tab = form.AccessManagementView.TokensTab;
            string name = "Rights " + NewCard();
            Guid id = AddSet(form, name, true);
            long card = NewCard();
            // Adds a cardholder with a new card number so that Assign Access has a person to work
            // on.
            AddPerson(form, "Una", "Rights" + card, card, 3);

            // Runs when the AccessRightsForm opens. It moves the new set into the assigned list,
            // ticks updatePanels and accepts the form.
            this.tokens.dialog = open =>
            {
                var rights = (AccessRightsForm)open;
                var tree = Find<TreeView>(rights, "availableTree");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
                Find<Button>(rights, "-->").PerformClick();
                rights.updatePanels.Checked = true;
                rights.AcceptButton.PerformClick();
            };
            Press(tab, "Assign Access");
            // The set's DownloadRequired flag clears, which shows that ticking updatePanels
            // downloaded the set's cards.
            Assert.True(PumpUntil(() => !form.AccessManagementView.AccessSets.Single(s => s.ID == id).DownloadRequired));
            Close(form);
        }
    }
}
