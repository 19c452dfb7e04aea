/*
 * Each test logs on through LogOn, whose 50 ms UI timer fills the logon dialog, answers or closes
 * message boxes and hands other modal dialogs to the replaceable dialog field. The test then
 * drives the Tokens tab by pressing its buttons, typing into its DatabaseField edit controls and
 * waiting with PumpUntil until the server's replies reach the grids, pages and trees. Helpers find
 * controls recursively by text or name, read table rows back through a session's DBLoadRequest,
 * and close the window together with its client manager. State shared across tests is the static
 * last window, which the next LogOn closes if a test left it open, and the static random source
 * for card numbers, guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using Xunit;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Access Management view's Tokens tab, from the main window's logon (the view is
    /// licence-gated, so it is shown behind the menu's check, as ViewChange).
    /// </summary>
    public class TokensTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Used with reflection to reach non-public members: the message box's string fields and
        /// DesktopClientForm's OnLogon and ViewChange methods.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Static, so every test instance draws card numbers from one sequence; NewCard locks on it
        /// because Random is not thread-safe.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// Supplies client settings, extra logons and the Type command that feeds reader input to
        /// the server.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// The texts of the message boxes the dialog timer closed
        /// </summary>
        internal readonly List<string> messages = new List<string>();

        /// <summary>
        /// What the dialog timer does with a dialog of the tab (AddCardRangeForm,
        /// AccessRightsForm, ImageCaptureForm's dialogs)
        /// </summary>
        internal Action<Form> dialog = form => form.Close();

        /// <summary>
        /// The message boxes that the dialog timer answers Yes to (by their text)
        /// </summary>
        internal Func<string, bool> answerYes = text => text.Contains("delete");

        /// <summary>
        /// xUnit passes in the class fixture, so all tests of the class share one server.
        /// </summary>
        public TokensTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Logs on through the main window (a timer fills the logon dialog, answers Yes to a
        /// delete confirmation, closes other message boxes keeping their texts and hands other
        /// dialogs to this.dialog) and shows the Access Management view
        /// </summary>
        internal DesktopClientForm LogOn()
        {
            // A test that failed left its window (and its dialog timer): it goes first.
            if (last != null && !last.IsDisposed)
                Close(last);
            // The fixture's settings point the client at the test server.
            var form = new DesktopClientForm { ClientSettings = this.server.Settings() };
            // A Windows Forms timer ticks on the UI thread, so it keeps running inside a modal
            // dialog's own message loop or inside PumpUntil; that lets modal dialogs opened by
            // clicks be answered while the test's click call is still blocked.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            // Each other modal dialog goes to this.dialog only once: HashSet.Add is false on later
            // ticks, so a dialog that stays open for several ticks is not filled again.
            var handled = new HashSet<Form>();
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied with ToList because closing a form while enumerating
                // Application.OpenForms would change the collection; the main window and hidden
                // forms are skipped.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != form).ToList())
                {
                    var logon = open as LogonForm;
                    if (logon != null)
                    {
                        // Once the logon succeeds Session is set, so later ticks before the dialog
                        // closes leave it alone.
                        if (logon.Session == null)
                        {
                            TestUi.FillLogon(logon);
                        }
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // Message boxes are matched by type name and their text is taken from
                        // every private string field, so the caption and message both land in
                        // messages, with nulls dropped.
                        List<string> texts = open.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)).ToList();
                        this.messages.AddRange(texts.Where(t => t != null));
                        // The Yes button is looked up with and without the mnemonic ampersand; a
                        // box with no Yes button is simply closed.
                        Button yes = Find<Button>(open, "Yes") ?? Find<Button>(open, "&Yes");
                        // Yes is pressed only when some text passes answerYes, by default any text
                        // containing "delete", which lets the delete confirmations of the tab and
                        // the vehicle page go ahead.
                        if (yes != null && texts.Any(t => t != null && this.answerYes(t)))
                            yes.PerformClick();
                        else
                            open.Close();
                    }
                    else if (open.Modal && handled.Add(open))
                    {
                        // For example the AddCardRangeForm or AccessRightsForm handler that a test
                        // sets before pressing its button.
                        this.dialog(open);
                    }
                }
            };
            // Disposing the window also disposes its timer, so it stops answering dialogs.
            form.Disposed += (sender, e) => timer.Dispose();
            // Kept so that the next LogOn can close this window if the test fails before its own
            // Close.
            last = form;
            timer.Start();
            // Shown opens the logon dialog (at once under Mono, or at the next message).
            form.Show();
            // If showing the window has not yet produced a client manager, the logon handler is
            // invoked directly with event-handler arguments; the timer fills the logon dialog
            // while it runs.
            if (form.ClientManager == null)
                typeof(DesktopClientForm).GetMethod("OnLogon", Private).Invoke(form, new object[] { form, EventArgs.Empty });
            // Calling ViewChange directly switches to the Access Management view without going
            // through the menu's licence check.
            typeof(DesktopClientForm).GetMethod("ViewChange", Private).Invoke(form, new object[] { form.AccessManagementView });
            // The list is loaded when the first person is shown.
            PumpUntil(() => form.AccessManagementView.TokensTab.PersonnelID != Guid.Empty);
            // Messages raised during logon are dropped, so a test's assertions see only its own
            // message boxes.
            this.messages.Clear();
            return form;
        }

        /// <summary>
        /// The main window of the test before
        /// </summary>
        private static DesktopClientForm last;

        /// <summary>
        /// Any add, edit or search mode is cancelled first, so the tab is not left mid-edit; then
        /// the client manager and the form are disposed, and disposing the form also disposes its
        /// dialog timer.
        /// </summary>
        internal static void Close(DesktopClientForm form)
        {
            TokensTab tab = form.AccessManagementView.TokensTab;
            if (tab.AddingPersonnel || tab.EditingPersonnel || tab.AddingToken || tab.Searching)
                Press(tab, "Cancel");
            form.ClientManager.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Depth-first search in Controls order that returns the first T whose Text or Name equals
        /// text, or the first T at all when text is null; it returns null when nothing matches,
        /// e.g. Find&lt;Button&gt;(tab, "SaveButton") matches by Name.
        /// </summary>
        internal static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                // A child that is a T but does not match is not returned, yet its own children are
                // still searched.
                T found = child is T && (text == null || child.Text == text || child.Name == text) ? (T)child : Find<T>(child, text);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// Waits with the fixed limit 15 passed to TestUi.PumpUntil and returns whether the
        /// condition came true, so callers can wrap it in Assert.True.
        /// </summary>
        internal static bool PumpUntil(Func<bool> condition)
        {
            return TestUi.PumpUntil(condition, 15);
        }

        internal static void Click(Control parent, string text)
        {
            Button button = Find<Button>(parent, text);
            // Asserting Enabled first makes a disabled button fail the test with its text in the
            // message.
            Assert.True(button.Enabled, text + " is enabled");
            button.PerformClick();
        }

        /// <summary>
        /// Presses a button of the tab's button panel (Save also reads Find)
        /// </summary>
        internal static void Press(TokensTab tab, string text)
        {
            // Button names are the text without spaces plus "Button": "Add Personnel" becomes
            // AddPersonnelButton and "Show All" becomes ShowAllButton.
            Click(tab, text.Replace(" ", string.Empty) + "Button");
        }

        private static DataGridView Grid(DesktopClientForm form, string name)
        {
            return Find<DataGridView>(form.AccessManagementView.TokensTab, name);
        }

        private static DatabaseField Field(TokensTab tab, string column)
        {
            // Single requires exactly one field on the first data page bound to the column, and
            // throws otherwise.
            return tab.DataPages[0].Controls.OfType<DatabaseField>().Single(f => f.FieldControl.DBField.FieldName == column);
        }

        private static void Type(TokensTab tab, string column, string text)
        {
            // The text goes straight into the edit control; the tab reads it when Save is pressed.
            Field(tab, column).EditControl.Text = text;
        }

        private static List<string> Names(DesktopClientForm form)
        {
            // Each entry is cell 0 and cell 1 joined by a space; a blank first name gives " Last",
            // which is why some tests look for a leading space.
            return Grid(form, "personnelGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value).ToList();
        }

        internal static long NewCard()
        {
            // Next has an exclusive upper bound, so cards run from 100000 to 999999998; tests also
            // use card + 1 and card + 2 as neighbouring numbers.
            lock (Numbers)
                return Numbers.Next(100000, 999999999);
        }

        /// <summary>
        /// Adds a person with a card through Add Personnel and Save; returns the person's ID
        /// </summary>
        internal static Guid AddPerson(DesktopClientForm form, string first, string last, long card, long site)
        {
            // Add Personnel opens the first data page for a new row; the four fields below give
            // the person a card.
            TokensTab tab = form.AccessManagementView.TokensTab;
            Press(tab, "Add Personnel");
            Type(tab, "name_first", first);
            Type(tab, "name_last", last);
            Type(tab, "card_number", card.ToString());
            Type(tab, "site_code", site.ToString());
            Press(tab, "Save");
            // The wait ends only when adding mode is over, the name is in the list and the token
            // grid shows one card, which means the new person is the selected one.
            Assert.True(PumpUntil(() => !tab.AddingPersonnel && Names(form).Contains(first + " " + last) && Grid(form, "tokenGrid").Rows.Count == 1));
            // PersonnelID is read after the wait, so it is the new person's ID.
            return tab.PersonnelID;
        }

        /// <summary>
        /// The rows of a table that match a column's value (through a session of its own)
        /// </summary>
        private static List<List<object>> Load(SessionInfo session, string table, string column, object value)
        {
            // Stays null until the reply arrives; a timeout returns null.
            List<List<object>> rows = null;
            // A fresh query ID lets the handler take only the reply to this request and ignore
            // other table data on the session.
            string query = Guid.NewGuid().ToString();
            EventHandler<DBTableArgs> handler = (sender, e) =>
            {
                if (e.QueryID == query)
                    rows = e.Rows;
            };
            session.DBTableData += handler;
            // The single filter column is declared as a Guid column with value as its match.
            session.DBLoadRequest(session.Project.MainDatabase.ID, query, null, table, null, new List<ColumnInfo> { new ColumnInfo(column, FieldType.Guid) }, new List<object> { value });
            PumpUntil(() => rows != null);
            // The handler is removed so that later replies on the session do not reach it.
            session.DBTableData -= handler;
            return rows;
        }

        [Fact]
        public void SelectingAPersonShowsTheirDataCardsAndPages()
        {
            // Ann is added first and Bob second, so Bob ends up selected and selecting Ann has to
            // load her data again.
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            Guid ann = AddPerson(form, "Ann", "Select" + card, card, 7);
            AddPerson(form, "Bob", "Other" + card, NewCard(), 7);

            tab.ChangePersonnelSelection(ann);
            // The card number field is the last to change, so the wait ends once Ann's record is
            // shown.
            Assert.True(PumpUntil(() => Field(tab, "card_number").EditControl.Text == card.ToString()));
            Assert.Equal("Select" + card, Field(tab, "name_last").EditControl.Text);
            Assert.Equal(card.ToString(), Grid(form, "tokenGrid").Rows[0].Cells[0].Value);
            TabControl pages = Find<TabControl>(tab, "PageTabControl");
            // The page order is part of the check, not only the set of page names.
            Assert.Equal(new[] { "Personnel", "Card Activity", "Access", "Activity", "Badge", "Card Groups", "Action", "Vehicles", "Visitors" }, pages.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
            Assert.True(tab.IsMultiID);
            Close(form);
        }

        [Fact]
        public void AddEditCancelAndDeleteAPersonAndASecondClientFollows()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            // A second logon with its own view shows that changes from the first client reach
            // another client without a reload.
            SessionInfo second = this.server.Logon();
            var other = new ISAccessManagementView();
            var host = new Form();
            host.Controls.Add(other);
            host.Show();
            // Init gets only the session; the view is hosted in a plain form so that its controls
            // are created.
            other.Init(second, null, null, null);
            Func<List<string>> otherNames = () => Find<DataGridView>(other.TokensTab, "personnelGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value).ToList();

            long card = NewCard();
            AddPerson(form, "Dan", "Add" + card, card, 3);
            Assert.True(PumpUntil(() => otherNames().Contains("Dan Add" + card)));
            // Leaving the view is refused while editing.
            Press(tab, "Edit");
            // While editing, the view refuses to be left.
            Assert.False(form.AccessManagementView.ViewChangeAllowed());
            Type(tab, "name_first", "Dave");
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.EditingPersonnel && Names(form).Contains("Dave Add" + card) && otherNames().Contains("Dave Add" + card)));

            Press(tab, "Edit");
            Type(tab, "name_first", "Nobody");
            Press(tab, "Cancel");
            // Cancel puts back the saved value, "Dave", not the typed "Nobody".
            Assert.True(PumpUntil(() => Field(tab, "name_first").EditControl.Text == "Dave"));
            Assert.False(tab.EditingPersonnel);

            // The confirmation is answered Yes by the default answerYes because its text contains
            // "delete".
            Press(tab, "Delete");
            Assert.True(PumpUntil(() => !Names(form).Contains("Dave Add" + card) && !otherNames().Contains("Dave Add" + card)));
            Assert.Contains(this.messages, m => m.Contains("delete this person"));
            host.Dispose();
            second.ClientManager.Dispose();
            Close(form);
        }

        [Fact]
        public void SavingACardTheDatabaseRefusesShowsTheErrorAndKeepsTheEditOpen()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            // Eve's card and site 5 are taken, so the second person with the same card and site is
            // refused by the database.
            AddPerson(form, "Eve", "First" + card, card, 5);

            Press(tab, "Add Personnel");
            Type(tab, "name_last", "Second" + card);
            Type(tab, "card_number", card.ToString());
            Type(tab, "site_code", "5");
            Press(tab, "Save");
            // The database error reaches a message box whose text names the CardToken_card
            // constraint; the timer closes it and records the text.
            Assert.True(PumpUntil(() => this.messages.Any(m => m.Contains("CardToken_card"))));
            // After the failure Save is enabled again and adding mode is kept, so the entered
            // values are not lost.
            Assert.True(PumpUntil(() => Find<Button>(tab, "SaveButton").Enabled));
            Assert.True(tab.AddingPersonnel);
            Assert.DoesNotContain(Names(form), n => n.EndsWith("Second" + card));

            // Mended, the same edit saves.
            Type(tab, "card_number", (card + 1).ToString());
            Press(tab, "Save");
            // No first name was typed, so the list shows " Second" plus the card.
            Assert.True(PumpUntil(() => !tab.AddingPersonnel && Names(form).Contains(" Second" + card)));
            Close(form);
        }

        [Fact]
        public void SearchFindsThePeopleMatchingTheValuesWithTheWildcard()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            string family = "Search" + card;
            AddPerson(form, "Fay", family, card, 1);
            AddPerson(form, "Gus", family, card + 1, 1);
            AddPerson(form, "Hal", "Else" + card, card + 2, 1);

            Press(tab, "Search");
            // In search mode the card format combo shows "***".
            var format = (ComboBox)Field(tab, "card_format").EditControl;
            Assert.Equal("***", format.Text);
            Type(tab, "name_last", family);
            var columns = new List<ColumnInfo>();
            var values = new List<object>();
            // GetSearchCriteria fills the columns and values lists from the search fields.
            tab.GetSearchCriteria(columns, values);
            // Blank fields and "***" are no criteria.
            Assert.Equal(new[] { "name_last" }, columns.Select(c => c.Name).ToArray());
            // In search mode Save runs the search.
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.Searching && Names(form).Count == 2));
            // Only the two people of the family match, Fay before Gus.
            Assert.Equal(new[] { "Fay " + family, "Gus " + family }, Names(form).ToArray());

            // A value of the card narrows it to one person.
            Press(tab, "Search");
            Type(tab, "name_last", family);
            // Gus holds card + 1, so the card number narrows the family to him.
            Type(tab, "card_number", (card + 1).ToString());
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.Searching && Names(form).Count == 1));
            Assert.Equal("Gus " + family, Names(form)[0]);
            // Show All drops the search, so Hal is listed again.
            Press(tab, "Show All");
            Assert.Contains("Hal Else" + card, Names(form));
            Close(form);
        }

        [Fact]
        public void AddCardRangeAddsTheCardsInOneTransactionAndTheListReloads()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            // Counted before adding, so the wait below is relative to the list as loaded.
            int before = Names(form).Count;
            long first = NewCard();
            // The dialog handler fills AddCardRangeForm with first to first + 2, three cards with
            // site 11 and format 26, and presses Add.
            this.dialog = open =>
            {
                var range = (AddCardRangeForm)open;
                range.FirstCardNumber = first;
                range.LastCardNumber = first + 2;
                range.SiteCode = 11;
                range.CardFormat = 26;
                Find<Button>(range, "Add").PerformClick();
            };
            Press(tab, "Add Card Range");
            // Three cards give at least three new people; the list may hold others too.
            Assert.True(PumpUntil(() => Names(form).Count >= before + 3));

            // The new people hold one card each of the range.
            Press(tab, "Search");
            Type(tab, "card_number", (first + 1).ToString());
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.Searching && Names(form).Count == 1 && Grid(form, "tokenGrid").Rows.Count == 1));
            // Cell 1 of the token grid holds the site code of the searched card.
            Assert.Equal("11", Grid(form, "tokenGrid").Rows[0].Cells[1].Value);
            Close(form);
        }

        [Fact]
        public void AccessSetsAreAssignedAndRemovedOnTheAccessPageAndForTheSelectedCards()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            SessionInfo session = form.AccessManagementView.Session;
            var set = Guid.NewGuid();
            // An access set is added straight to the database so the test knows its ID and name.
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "AllAccessSet",
                new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid), new ColumnInfo("name", FieldType.String) }, new List<object> { set, "Set " + set });
            long card = NewCard();
            AddPerson(form, "Ida", "Access" + card, card, 2);
            // The new person's single card, whose access links are checked below.
            Guid token = tab.TokenID;
            var available = Find<TreeView>(tab.TokenAccessPage, "availableTree");
            var assigned = Find<TreeView>(tab.TokenAccessPage, "assignedTree");
            Assert.True(PumpUntil(() => available.Nodes.Cast<TreeNode>().Any(n => n.Text == "Set " + set)));

            Find<TabControl>(tab, "PageTabControl").SelectedTab = tab.TokenAccessPage;
            Press(tab, "Edit");
            // The tree needs its handle before SelectedNode can be set.
            PumpUntil(() => available.IsHandleCreated);
            available.SelectedNode = available.Nodes.Cast<TreeNode>().Single(n => n.Text == "Set " + set);
            // "-->" moves the selected set from available to assigned.
            Click(tab.TokenAccessPage, "-->");
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.EditingPersonnel && tab.TokenAccessPage.AssignedAccessSets.Contains(set)));
            // Saving wrote exactly one link row for the card.
            Assert.Single(Load(session, "AccessSetsToTokens", "token_id", token));

            Press(tab, "Edit");
            // "<--All" takes every assigned set off before saving.
            Click(tab.TokenAccessPage, "<--All");
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.EditingPersonnel && !tab.TokenAccessPage.AssignedAccessSets.Contains(set)));
            Assert.Empty(Load(session, "AccessSetsToTokens", "token_id", token));

            // AccessRightsForm: the set for every card of the selected people, then taken away.
            this.dialog = open =>
            {
                var rights = (AccessRightsForm)open;
                var tree = Find<TreeView>(rights, "availableTree");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Set " + set);
                Find<Button>(rights, "-->").PerformClick();
                rights.AcceptButton.PerformClick();
            };
            Press(tab, "Assign Access");
            Assert.True(PumpUntil(() => assigned.Nodes.Cast<TreeNode>().Any(n => n.Text == "Set " + set)));
            // Assign Access adds the set for the selected person's card, so one link row exists
            // again.
            Assert.Single(Load(session, "AccessSetsToTokens", "token_id", token));
            Press(tab, "Remove Access");
            // Remove Access takes the link away again, so the row count drops to zero.
            Assert.True(PumpUntil(() => Load(session, "AccessSetsToTokens", "token_id", token).Count == 0));

            // A set that this user may not see keeps its assignment when the card is saved.
            var hidden = Guid.NewGuid();
            // The hidden set is limited to the Supervisor user level, which this user cannot see.
            int supervisor = (int)session.Project.Root_UserLevels.FindChild<ISUserLevel>("Supervisor", false).ID;
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "AllAccessSet",
                new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid), new ColumnInfo("name", FieldType.String), new ColumnInfo("user_level", FieldType.Int32) }, new List<object> { hidden, "Hidden " + hidden, supervisor });
            // Both sets are linked to the card directly in the database, bypassing the page.
            foreach (Guid assignedSet in new[] { hidden, set })
                session.DBAddRow(session.Project.MainDatabase.ID, "AccessSetsToTokens", new List<ColumnInfo> { new ColumnInfo("access_set_id", FieldType.Guid), new ColumnInfo("token_id", FieldType.Guid) }, new List<object> { assignedSet, token });
            // Reloads the access page for the card so it shows the visible set.
            tab.TokenAccessPage.OnTokenSelection(tab.PersonnelID, token);
            Assert.True(PumpUntil(() => tab.TokenAccessPage.AssignedAccessSets.Contains(set)));
            Press(tab, "Edit");
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.EditingPersonnel));
            // Both link rows remain after the save: the hidden set was not dropped even though the
            // page did not show it.
            Assert.Equal(2, Load(session, "AccessSetsToTokens", "token_id", token).Count);
            Close(form);
        }

        [Fact]
        public void ActivityPageShowsTheCardsHistoryAndALiveRead()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            Guid person = AddPerson(form, "Jo", "Activity" + card, card, 4);
            var grid = Find<DataGridView>(tab.TokenActivityPage, "CardActivityGrid");
            // A new card has no history.
            Assert.Equal(0, grid.Rows.Count);

            // The server reads this line as a card read at the named reader with the card and site
            // code 4.
            this.server.Type("card \"Front Door Reader\" " + card + " 4");
            // The live read appears on the page without reselecting the person.
            Assert.True(PumpUntil(() => grid.Rows.Count == 1));
            Assert.Equal("Front Door Reader", grid.Rows[0].Cells[0].Value);
            Assert.Equal("Access granted", grid.Rows[0].Cells[1].Value);

            // Selected again, the card's history holds the read.
            AddPerson(form, "Kim", "Other" + card, NewCard(), 4);
            // Adding Kim selects her, and her new card has no history.
            Assert.True(PumpUntil(() => grid.Rows.Count == 0));
            tab.ChangePersonnelSelection(person);
            // Selecting Jo again loads the read from the card's history.
            Assert.True(PumpUntil(() => grid.Rows.Count == 1));
            Close(form);
        }

        [Fact]
        public void BadgePageShowsThePersonsFrontAndBack()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            AddPerson(form, "Lou", "Badge" + card, card, 6);
            TabControl pages = Find<TabControl>(tab, "PageTabControl");
            pages.SelectedTab = tab.TokenBadgePage;
            var type = Find<ComboBox>(tab.TokenBadgePage, "typeCombo");
            var panel = Find<Panel>(tab.TokenBadgePage, "badgePanel");
            // Renders the badge panel into a new bitmap at its current size.
            Func<Bitmap> picture = () =>
            {
                var bitmap = new Bitmap(panel.Width, panel.Height);
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
                return bitmap;
            };

            Press(tab, "Edit");
            // Selecting the badge type requires edit mode; the panel then paints the front.
            type.SelectedItem = type.Items.Cast<ISBadge>().Single(b => b.Name == "Standard Badge");
            Bitmap front = picture();
            Click(tab.TokenBadgePage, "View Back");
            Bitmap back = picture();
            // The toggle button's text changes once the back is shown.
            Assert.Equal("View Front", Find<Button>(tab.TokenBadgePage, "viewBackButton").Text);
            Assert.NotEqual(Pixels(front), Pixels(back));
            Click(tab.TokenBadgePage, "View Front");
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.EditingPersonnel));

            // Another person's values make another front.
            AddPerson(form, "Max", "Other" + card, NewCard(), 6);
            // After Max is added he is selected, so the same badge type is drawn with his values.
            type.SelectedItem = type.Items.Cast<ISBadge>().Single(b => b.Name == "Standard Badge");
            Assert.NotEqual(Pixels(front), Pixels(picture()));

            // The selected badge type is deleted: nothing is selected and the page still paints.
            SessionInfo session = form.AccessManagementView.Session;
            string name = "Temporary " + card;
            // A new badge node is added under the badges root so it can be deleted safely.
            session.AddNode(session.Project.Root_Badges.ID, new ISBadge { Name = name }, 0, 1);
            Assert.True(PumpUntil(() => type.Items.Cast<ISBadge>().Any(b => b.Name == name)));
            type.SelectedItem = type.Items.Cast<ISBadge>().Single(b => b.Name == name);
            session.DeleteNode(((ISBadge)type.SelectedItem).ID);
            // Deleting the selected badge type clears the selection.
            Assert.True(PumpUntil(() => type.SelectedIndex == -1));
            // Painting with nothing selected must not throw.
            picture();
            Close(form);

            // A user who may see no badge type still gets the page; cards get no badge type.
            SessionInfo other = this.server.Logon();
            // With no badge types for this session, the page still builds and GetDefaultValues
            // adds no column for CardToken.
            other.Project.Root_Badges.Children.Clear();
            var page = new TokenBadgePage(other, null);
            var columns = new List<ColumnInfo>();
            page.GetDefaultValues("CardToken", columns, new List<object>());
            Assert.Empty(columns);
            page.Dispose();
            other.ClientManager.Dispose();
        }

        /// <summary>
        /// Samples every second pixel in both directions as '.' for white and '#' otherwise, so a
        /// 100 by 60 bitmap gives 50 × 30 = 1500 characters; comparing strings compares coarse
        /// shapes.
        /// </summary>
        private static string Pixels(Bitmap bitmap)
        {
            var text = new System.Text.StringBuilder();
            for (int y = 0; y < bitmap.Height; y += 2)
                for (int x = 0; x < bitmap.Width; x += 2)
                    text.Append(bitmap.GetPixel(x, y).ToArgb() == Color.White.ToArgb() ? '.' : '#');
            return text.ToString();
        }

        [Fact]
        public void VehiclesPageAddsEditsAndDeletesAVehicleOfThePerson()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            AddPerson(form, "Ned", "Vehicle" + card, card, 8);
            VehiclePage page = tab.VehiclePage;
            Find<TabControl>(tab, "PageTabControl").SelectedTab = page;
            var grid = Find<DataGridView>(page, "vehicleGrid");
            // Fields are searched among all descendants because the vehicle fields are nested
            // below the page's own controls.
            Func<string, TextBox> field = column => (TextBox)Descendants(page).OfType<DatabaseField>().Single(f => f.FieldControl.DBField.FieldName == column).EditControl;
            // The page is ready when Add is enabled and both vehicle fields exist.
            Assert.True(PumpUntil(() => Find<Button>(page, "Add").Enabled && Descendants(page).OfType<DatabaseField>().Count() == 2));

            Click(page, "Add");
            field("make").Text = "Volvo";
            field("model").Text = "V70";
            Click(page, "Save");
            // Cell 1 of the vehicle grid holds the model.
            Assert.True(PumpUntil(() => grid.Rows.Count == 1 && "V70".Equals(grid.Rows[0].Cells[1].Value)));

            Click(page, "Edit");
            field("model").Text = "V90";
            Click(page, "Save");
            Assert.True(PumpUntil(() => grid.Rows.Count == 1 && "V90".Equals(grid.Rows[0].Cells[1].Value)));

            Click(page, "Delete");
            Assert.True(PumpUntil(() => grid.Rows.Count == 0));
            // The vehicle delete is confirmed by the default answerYes, as its text contains
            // "delete".
            Assert.Contains(this.messages, m => m.Contains("delete this vehicle"));
            Close(form);
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Pre-order: the control itself comes first, then each child's subtree in Controls
            // order.
            yield return control;
            foreach (Control child in control.Controls)
                foreach (Control descendant in Descendants(child))
                    yield return descendant;
        }

        [Fact]
        public void UnknownCardAtTheCardAddReaderOpensAddPersonnelWithTheCard()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            // The test relies on this reader being the computer's card add reader.
            Assert.Equal("Enrollment Reader", form.AccessManagementView.Session.Computer.CardAddReader.Name);
            long card = NewCard();

            this.server.Type("card \"Enrollment Reader\" " + card + " 9");
            // An unknown card read there opens adding mode with the card filled in.
            Assert.True(PumpUntil(() => tab.AddingPersonnel));
            Assert.Equal(card.ToString(), Field(tab, "card_number").EditControl.Text);
            Assert.Equal("9", Field(tab, "site_code").EditControl.Text);
            // The format is filled in as 26.
            Assert.Equal("26", Field(tab, "card_format").EditControl.Text);

            Type(tab, "name_last", "Enrolled" + card);
            Press(tab, "Save");
            Assert.True(PumpUntil(() => !tab.AddingPersonnel && Names(form).Contains(" Enrolled" + card)));
            Close(form);
        }

        [Fact]
        public void ViewCardRecordSelectsTheCardsPersonOrOffersToAddTheCard()
        {
            DesktopClientForm form = this.LogOn();
            TokensTab tab = form.AccessManagementView.TokensTab;
            long card = NewCard();
            Guid owner = AddPerson(form, "Oz", "Record" + card, card, 12);
            AddPerson(form, "Pia", "Other" + card, NewCard(), 12);

            // The alarm's card text carries the card, site and format after C:, S: and F:.
            form.AccessManagementView.OnViewCardRecord(new AlarmData { Card = "Oz Record (C:" + card + " S:12 F:0)" });
            // Oz's card is on record, so his record is selected and shown.
            Assert.True(PumpUntil(() => tab.PersonnelID == owner && Field(tab, "name_first").EditControl.Text == "Oz"));

            // A card not on record is offered for adding.
            long unknown = NewCard();
            form.AccessManagementView.OnViewCardRecord(new AlarmData { Card = "Unknown (C:" + unknown + " S:12 F:26)" });
            // An unknown card opens adding mode with its number.
            Assert.True(PumpUntil(() => tab.AddingPersonnel));
            Assert.Equal(unknown.ToString(), Field(tab, "card_number").EditControl.Text);
            Close(form);
        }

        [Fact]
        public void ImageCaptureTakesPicturesFromTheStandInsAndEditsThem()
        {
            // This test needs no logon; the capture form is used on its own.
            using (var capture = new ImageCaptureForm())
            {
                capture.Show();
                var box = Find<PictureBox>(capture, null);
                Click(capture, "WIA Import");
                // The WIA import gives a 640 by 480 image and enables image editing.
                Assert.Equal(new Size(640, 480), box.Image.Size);
                Assert.True(Find<Button>(capture, "Edit Image").Enabled);

                Click(capture, "Video Capture");
                // Video capture fills the box with 320-wide frames; Snapshot keeps a 320 by 240
                // image as capture.Image.
                Assert.True(PumpUntil(() => box.Image != null && box.Image.Width == 320));
                Click(capture, "Snapshot");
                Image snapshot = capture.Image;
                Assert.Equal(new Size(320, 240), snapshot.Size);

                Click(capture, "Edit Image");
                // The pixel at (5, 5) shows whether a slider change reached the displayed image.
                Color before = ((Bitmap)box.Image).GetPixel(5, 5);
                TrackBar brightness = Find<TrackBar>(capture, "brightnessSlider");
                brightness.Value = 50;
                Assert.NotEqual(before, ((Bitmap)box.Image).GetPixel(5, 5));
                // Each step starts from the unadjusted image: back at 0, the picture is as before.
                brightness.Value = 25;
                brightness.Value = 0;
                Assert.Equal(before, ((Bitmap)box.Image).GetPixel(5, 5));
                brightness.Value = 50;
                Find<TrackBar>(capture, "contrastSlider").Value = -50;
                Click(capture, "Crop");
                // Cropping twice leaves an image of another size than the snapshot.
                Click(capture, "Crop");
                Assert.NotEqual(new Size(320, 240), box.Image.Size);
                Click(capture, "Save Image");
                // Save Image makes the displayed image the form's result.
                Assert.Same(box.Image, capture.Image);

                // A file imported with the sliders still moved shows as it is.
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "capture-" + Guid.NewGuid().ToString("N") + ".png");
                // The snapshot is written to a uniquely named temporary PNG for the import.
                snapshot.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                // File Import blocks in a modal dialog, so this timer finds that dialog, types the
                // path into its editable combo and accepts it.
                var pick = new System.Windows.Forms.Timer { Interval = 50 };
                pick.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (dialog == null)
                        return;
                    // Stopped first so the dialog is handled only once.
                    pick.Stop();
                    Descendants(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    dialog.AcceptButton.PerformClick();
                };
                pick.Start();
                // Returns only after the dialog is closed.
                Click(capture, "File Import");
                pick.Dispose();
                // The imported file shows its own pixel, not one changed by the moved sliders.
                Assert.Equal(((Bitmap)snapshot).GetPixel(5, 5), ((Bitmap)box.Image).GetPixel(5, 5));
            }
        }
    }
}
