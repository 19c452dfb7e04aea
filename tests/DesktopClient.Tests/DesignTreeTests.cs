/*
 * Tests the Design view's project tree from a logged-on main window. The constructor starts a 50
 * ms timer that deals with each new visible modal form once: it fills the logon dialog, records a
 * message box's strings and answers it with the next queued action or closes it, and hands any
 * other modal dialog to the next queued answer. A test queues its answers in the order the dialogs
 * will open, then runs a private view handler on a selected node with Run or simulates a drop with
 * Drop. It then waits with PumpUntil until the project, the tree, another session or the files in
 * the data folder show the change. The session's informational messages go into messages instead
 * of the window's boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Design view's project tree, from the main window's logon: its handlers, the dialogs
    /// they show and the session's requests to the stand-in.
    /// </summary>
    public sealed class DesignTreeTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Reflection flags for the view's and forms' private members.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private readonly ServerFixture server;

        private readonly DesktopClientForm form;

        private readonly ISDesignView view;

        private readonly SessionInfo session;

        /// <summary>
        /// What the dialog timer does with the next modal dialogs, in order; a message box with
        /// none waiting is closed
        /// </summary>
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();

        /// <summary>
        /// The texts of the message boxes and of the server's informational messages
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// Shows the main window, which logs on (a timer fills the logon dialog and handles the
        /// later modal dialogs), and shows the Design view
        /// </summary>
        public DesignTreeTests(ServerFixture server)
        {
            this.server = server;
            this.form = new DesktopClientForm { ClientSettings = server.Settings() };
            // HashSet.Add returns false for a form it already holds, so a dialog still open on
            // later ticks is not answered twice.
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only modal forms are handled; modeless property pages are left for the tests to
                // drive.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && handled.Add(f)).ToList())
                {
                    var logon = open as LogonForm;
                    if (logon != null)
                    {
                        FillLogon(logon);
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // Records every private string field of the box, empty ones included, so
                        // Contains checks find its text.
                        this.messages.AddRange(open.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)));
                        (this.answers.Count > 0 ? this.answers.Dequeue() : f => f.Close())(open);
                    }
                    else if (this.answers.Count > 0)
                    {
                        // Answers are taken in queue order, so a test queues them in the order its
                        // dialogs open.
                        this.answers.Dequeue()(open);
                    }
                }
            };
            // The timer lives exactly as long as the window.
            this.form.Disposed += (sender, e) => timer.Dispose();
            timer.Start();
            // Showing the window opens its logon dialog.
            this.form.Show();
            // Switches the window to the Design view through its private ViewChange.
            typeof(DesktopClientForm).GetMethod("ViewChange", Private).Invoke(this.form, new object[] { this.form.DesignView });
            this.view = this.form.DesignView;
            this.session = this.view.Session;
            // The window's handler would show these in message boxes.
            this.session.ClientInformational -= this.form.OnClientInformational;
            this.session.ClientInformational += (sender, e) => this.messages.Add(e.Message);
            // Drops the texts gathered during logon.
            this.messages.Clear();
        }

        public void Dispose()
        {
            // The client manager goes first, then the window, whose disposal also disposes the
            // timer.
            this.form.ClientManager.Dispose();
            this.form.Dispose();
        }

        /// <summary>
        /// An answer that edits a properties form's object and presses OK
        /// </summary>
        private static Action<Form> Ok<T>(Action<T> edit)
        {
            // Casts the form's EditObject to T; a mismatched T throws inside the timer tick.
            return f =>
            {
                edit((T)((PropertiesForm)f).EditObject);
                // OK is found by its text anywhere in the form's control tree.
                Find<Button>(f, "OK").PerformClick();
            };
        }

        /// <summary>
        /// An answer that presses Yes in a message box
        /// </summary>
        private static void Yes(Form box)
        {
            (Find<Button>(box, "Yes") ?? Find<Button>(box, "&Yes")).PerformClick();
        }

        /// <summary>
        /// An answer that picks a file in the open or save file dialog
        /// </summary>
        private static Action<Form> PickFile(string path)
        {
            // Types the path into the first editable drop-down combo of the file dialog and
            // presses its accept button.
            return f =>
            {
                Find<ComboBox>(f, null, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                f.AcceptButton.PerformClick();
            };
        }

        private static T Find<T>(Control parent, string text, Func<T, bool> match = null) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                // Depth-first search in Controls order. A null text matches any text and match is
                // optional; null is returned when nothing matches.
                T found = child is T && (text == null || child.Text == text) && (match == null || match((T)child)) ? (T)child : Find(child, text, match);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// Selects the node in the main tree (once it is there) and runs a handler of the view on it
        /// </summary>
        private void Run(string handler, ISObject node)
        {
            // The tree may not yet show a node that was just added, so the wait comes first.
            Assert.True(PumpUntil(() => this.view.FindTreeNode(this.view.Tree, null, node) != null));
            this.view.Tree.SelectedNode = this.view.FindTreeNode(this.view.Tree, null, node);
            // The handler is looked up by its (object, EventArgs) signature, which picks that
            // overload by name.
            typeof(ISDesignView).GetMethod(handler, Private, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(this.view, new object[] { this.view, EventArgs.Empty });
        }

        /// <summary>
        /// Adds a node through the session and waits until the local project has it
        /// </summary>
        private T Add<T>(ISObject parent, T template) where T : ISObject
        {
            this.session.AddNode(parent.ID, template, 0, 1);
            // Waits until the project has the child and the tree shows it, so callers can select
            // it at once.
            Assert.True(PumpUntil(() => parent.GetChild<T>(template.Name) != null && this.view.FindTreeNode(this.view.Tree, null, parent.GetChild<T>(template.Name)) != null));
            return parent.GetChild<T>(template.Name);
        }

        private ISObject Child(ISObject parent, string name)
        {
            // Finds the child by name; returns null when there is none.
            return parent.GetChild<ISObject>(name);
        }

        /// <summary>
        /// An internal property of the view
        /// </summary>
        private T Property<T>(string name)
        {
            // Reads an internal property of the view, such as its lists of open pages or pop-up
            // trees.
            return (T)typeof(ISDesignView).GetProperty(name, Private).GetValue(this.view, null);
        }

        private ISPlaceholder Screens
        {
            get { return this.session.Project.GetChild<ISPlaceholder>("Screens"); }
        }

        /// <summary>
        /// A modeless properties form that the view opened for an object of type T
        /// </summary>
        private static PropertiesForm OpenPage<T>()
        {
            PropertiesForm page = null;
            // Property pages are modeless, so the first open one whose object is a T is polled for
            // rather than answered by the timer.
            Assert.True(PumpUntil(() => (page = Application.OpenForms.OfType<PropertiesForm>().FirstOrDefault(p => p.EditObject is T)) != null));
            return page;
        }

        /// <summary>
        /// Drops the node on the target node of the main tree, as a drag with the given effect does
        /// </summary>
        private void Drop(ISObject dragged, ISObject target, DragDropEffects effect)
        {
            // The drop handler locates the target from the drop point, so the point must lie over
            // the target's node.
            TreeNode node = this.view.FindTreeNode(this.view.Tree, null, target);
            node.EnsureVisible();
            // Uses the node's left edge plus 4, at mid-height, converted to screen coordinates.
            // For example, bounds X 20, Y 40, height 16 give client point (24, 48).
            Point point = this.view.Tree.PointToScreen(new Point(node.Bounds.X + 4, node.Bounds.Y + (node.Bounds.Height / 2)));
            // The data is the dragged node's ValueName; every effect is allowed and the requested
            // one is given as the effect.
            var args = new DragEventArgs(new DataObject(dragged.ValueName), 0, point.X, point.Y, DragDropEffects.All, effect);
            typeof(ISDesignView).GetMethod("tree_DragDrop", Private).Invoke(this.view, new object[] { this.view.Tree, args });
        }

        [Fact]
        public void TreeShowsTheProjectWithIconsAndItsContextMenuActs()
        {
            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Menu Site" });
            ISRTU panel = this.Add(this.Add(site, new ISArea { Name = "Menu Area" }), new ISRTU { Name = "Menu Panel" });
            TreeNode siteNode = this.view.FindTreeNode(this.view.Tree, null, site);
            // The tree has one top-level node per child of the project.
            Assert.Equal(this.session.Project.Count, this.view.Tree.Nodes.Count);
            // A node's icon is keyed by its type name.
            Assert.Equal(this.view.Tree.ImageList.Images.IndexOfKey("ISSite"), siteNode.ImageIndex);
            siteNode.Expand();
            // Expanding the tree node marks the site as expanded.
            Assert.True(site.Expanded);

            // The menu of a panel offers its custom action, which the server runs.
            this.view.Tree.SelectedNode = this.view.FindTreeNode(this.view.Tree, null, panel);
            // The menu's items are built for the selected node when the menu opens, so this must
            // run before Download All is looked for.
            typeof(ISDesignView).GetMethod("OnContextMenuOpening", Private).Invoke(this.view, new object[] { this.view.Tree.ContextMenuStrip, new CancelEventArgs() });
            this.view.Tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Download All").PerformClick();
            // The server's reply arrives as an informational message, rerouted into messages by
            // the constructor.
            Assert.True(PumpUntil(() => this.messages.Contains("Download All: Menu Panel is up to date.")));

            // A pop-up tree shows the node's subtree and follows the project.
            this.Run("OnCreatePopUpTreeView", site);
            PopUpTreeView popUp = this.Property<List<PopUpTreeView>>("PopUpTreeViews").Single();
            this.Add(site, new ISArea { Name = "Pop-up Area" });
            // The pop-up's root gains the new area next to Menu Area, giving two children.
            Assert.True(PumpUntil(() => popUp.Tree.Nodes[0].Nodes.Count == 2));
            popUp.Close();
            // Closing the pop-up removes it from the view's list.
            Assert.Empty(this.Property<List<PopUpTreeView>>("PopUpTreeViews"));
        }

        [Fact]
        public void AddNodeAndEditRenamesTheNodeForEveryClientAndTheSavedProject()
        {
            // A second client checks that the rename reaches other sessions.
            SessionInfo second = this.server.Logon();
            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Edit Site" });
            this.Run("OnAddNodeAndEdit", site);
            // OnAddNodeAndEdit adds an area and opens its modeless properties page.
            PropertiesForm page = OpenPage<ISArea>();
            ((ISObject)page.EditObject).Name = "Lobby";
            Find<Button>(page, "OK").PerformClick();

            Assert.True(PumpUntil(() => second.Project.FindChild<ISArea>("Lobby", true) != null));
            // Pressing OK closes the page and removes it from the view's list.
            Assert.Empty(this.Property<List<Form>>("PropertyPages"));
            // The server's saved project, deserialized from project.bin, must also hold the new
            // name.
            using (FileStream stream = File.OpenRead(Path.Combine(this.server.DataFolder, "project.bin")))
            {
                Assert.NotNull(((ISProject)new BinaryFormatter().Deserialize(stream)).FindChild<ISArea>("Lobby", true));
            }

            // This second session is not covered by Dispose, so it is disposed here.
            second.ClientManager.Dispose();
        }

        [Fact]
        public void ScreenBackgroundColourIsEditedInItsProperties()
        {
            ISScreen screen = this.session.Project.FindChild<ISScreen>("Main Screen", true);
            this.view.OnEditProperties(screen);
            PropertiesForm page = OpenPage<ISScreen>();
            // The property grid edits the colour as its text.
            PropertyDescriptor colour = TypeDescriptor.GetProperties(page.EditObject)["BackgroundColor"];
            Assert.True(colour.Converter.CanConvertFrom(typeof(string)));
            // "#FF102030" is ARGB with alpha FF, red 10, green 20 and blue 30 in hex, and it
            // converts back to the same text.
            colour.SetValue(page.EditObject, colour.Converter.ConvertFromString("#FF102030"));
            Assert.Equal("#FF102030", colour.Converter.ConvertToString(colour.GetValue(page.EditObject)));
            // A colour name such as "red" is refused with a FormatException.
            Assert.Throws<FormatException>(() => colour.Converter.ConvertFromString("red"));
            Find<Button>(page, "OK").PerformClick();

            // The Live View draws the screen from the session's copy.
            Assert.True(PumpUntil(() => screen.BackgroundColor == System.Windows.Media.Color.FromRgb(0x10, 0x20, 0x30)));
        }

        [Fact]
        public void AddMultipleAddsTheQuantityAsked()
        {
            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Multiple Site" });
            // Answers are queued before Run because the handler's modal dialog blocks until the
            // timer answers it.
            this.answers.Enqueue(Ok<AddMultiple>(dialog => dialog.QuantityToAdd = 3));
            this.Run("OnAddMultiple", site);
            // Three children must appear in both the project and the tree.
            Assert.True(PumpUntil(() => site.Count == 3 && this.view.FindTreeNode(this.view.Tree, null, site).Nodes.Count == 3));
        }

        [Fact]
        public void DeleteAsksForConfirmation()
        {
            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Deleted Site" });
            // Confirms the deletion when the box asks.
            this.answers.Enqueue(Yes);
            this.Run("OnDeleteNode", site);
            Assert.Contains("Are you sure you want to delete this node?", this.messages);
            // A removed node has no parent and no tree node.
            Assert.True(PumpUntil(() => site.Parent == null && this.view.FindTreeNode(this.view.Tree, null, site) == null));
        }

        [Fact]
        public void DropMovesCopiesAndAutoCreates()
        {
            ISSite from = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "From Site" });
            ISSite to = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "To Site" });
            ISArea area = this.Add(from, new ISArea { Name = "Moved Area" });
            // Answers Yes to the move confirmation recorded below.
            this.answers.Enqueue(Yes);
            this.Drop(area, to, DragDropEffects.Move);
            Assert.Contains("Continue with move?", this.messages);
            Assert.True(PumpUntil(() => area.Parent == to && this.view.FindTreeNode(this.view.Tree, null, area).Parent.Tag == to));

            this.answers.Enqueue(Yes);
            // A Copy drop of the area onto its first site puts a same-named copy there, while the
            // original stays under to.
            this.Drop(area, from, DragDropEffects.Copy);
            Assert.True(PumpUntil(() => this.Child(from, "Moved Area") != null && area.Parent == to));

            // A panel dropped on a screen creates a screen object for each of its points.
            ISRTU panel = this.Add(area, new ISRTU { Name = "Auto Panel" });
            this.Add(panel, new ISIOPoint { Name = "Door Contact" });
            ISScreen screen = this.Add(this.Screens, new ISScreen { Name = "Auto Screen" });
            this.answers.Enqueue(Yes);
            // Dropping a panel on a screen creates a screen object for each of the panel's points,
            // named after the point.
            this.Drop(panel, screen, DragDropEffects.Move);
            Assert.True(PumpUntil(() => this.Child(screen, "Door Contact") is ISScreenObject));
        }

        [Fact]
        public void AddsDirectoriesAndFiles()
        {
            // A directory placeholder whose children are documents.
            ISPlaceholder directory = this.Add(this.session.Project.Root_Documentation, new ISPlaceholder { Name = "Handbooks", PlaceholderType = PlaceholderType.Directory, ChildType = typeof(ISDocument) });
            // The directory dialog names the new subfolder Guides.
            this.answers.Enqueue(Ok<GetDirectoryName>(dialog => dialog.Name = "Guides"));
            this.Run("OnAddNode", directory);
            ISObject guides = null;
            Assert.True(PumpUntil(() => (guides = this.Child(directory, "Guides")) != null));

            string file = Path.Combine(this.server.DataFolder, "guide.pdf");
            // A small file whose text is read back after upload.
            File.WriteAllText(file, "%PDF-1.4");
            // Adding under a directory opens a file dialog, which picks this file.
            this.answers.Enqueue(PickFile(file));
            this.Run("OnAddNode", guides);
            ISObject document = null;
            Assert.True(PumpUntil(() => (document = this.Child(guides, "guide.pdf")) is ISDocument));
            // The stored document reads back with the same content.
            Assert.Equal("%PDF-1.4", new StreamReader(this.session.LoadFile(document)).ReadToEnd());
        }

        [Fact]
        public void AddsAUserAndABadgeCopiedFromTheirTemplates()
        {
            // The users folder is taken as the current user's parent.
            ISObject users = this.session.User.Parent;
            // The new user is copied from the current user, so its ViewOptions must match.
            this.answers.Enqueue(Ok<AddUser>(dialog => dialog.UserTemplate = this.session.User));
            this.Run("OnAddNode", users);
            Assert.True(PumpUntil(() => this.Child(users, "New User") is ISUser));
            Assert.Equal(this.session.User.ViewOptions, ((ISUser)this.Child(users, "New User")).ViewOptions);

            ISObject badges = this.session.Project.Root_Badges;
            int count = badges.Count;
            // The badge dialog is accepted with its defaults.
            this.answers.Enqueue(Ok<AddBadge>(dialog => { }));
            this.Run("OnAddNode", badges);
            Assert.True(PumpUntil(() => badges.Count == count + 1));
        }

        [Fact]
        public void AddsADatabaseTableAndAColumnOnPostgreSQL()
        {
            // A unique table name, "design_" plus 8 hex digits from a new Guid.
            string name = "design_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ISObject extra = this.Child(this.session.Project.MainDatabase, "extra");
            uint databaseID = this.session.Project.MainDatabase.ID;
            var columns = new List<object>();
            bool dropped = false;
            this.session.DBTableData += (sender, e) =>
            {
                // Collects the first column of rows from the query named after the table.
                columns.AddRange(e.QueryID == name ? e.Rows.Select(row => row[0]) : new object[0]);
                // Set once the cleanup query has answered.
                dropped |= e.QueryID == "drop";
            };
            try
            {
                this.answers.Enqueue(Ok<AddDBTable>(dialog => { dialog.DisplayName = "Design Table"; dialog.TableName = name; }));
                this.Run("OnAddNode", extra);
                ISDBTable table = null;
                // The new table must be flagged as custom.
                Assert.True(PumpUntil(() => (table = extra.GetChild<ISDBTable>("Design Table")) != null && table.IsCustom));

                this.answers.Enqueue(Ok<AddDBColumn>(dialog => { dialog.DisplayName = "Shade"; dialog.FieldName = "Shade"; dialog.FieldSize = 20; }));
                this.Run("OnAddNode", table);
                // The column name is stored in lower case, as "shade".
                Assert.True(PumpUntil(() => table.GetField("shade") != null));
                // The database's catalog lists the table's columns, ordered, to confirm the table
                // has the key column id plus shade.
                this.session.DBSQLQuery(databaseID, name, "SELECT column_name FROM information_schema.columns WHERE table_schema = 'extra' AND table_name = '" + name + "' ORDER BY 1");
                Assert.True(PumpUntil(() => columns.Count == 2));
                Assert.Equal(new object[] { "id", "shade" }, columns);
            }
            finally
            {
                // Drops the table whatever happened. The wait has no assert, so a slow cleanup
                // does not hide the test's real failure.
                this.session.DBSQLQuery(databaseID, "drop", "DROP TABLE IF EXISTS extra.\"" + name + "\"");
                PumpUntil(() => dropped);
            }
        }

        [Fact]
        public void FindsByIDAndNameAndListsReferences()
        {
            ISDriver driver = this.Add(this.session.Project.Root_Drivers, new ISDriver { Name = "Find Driver" });
            ISArea area = this.Add(this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Find Site" }), new ISArea { Name = "Find Area" });
            ISRTU panel = this.Add(area, new ISRTU { Name = "Find Panel 7", DriverID = driver.ID });

            // Find by ID selects the panel's node.
            this.answers.Enqueue(Ok<FindNodeByID>(dialog => dialog.ID = panel.ID));
            this.Run("OnFindByID", this.session.Project.Root_Setup);
            Assert.Same(panel, this.view.Tree.SelectedNode.Tag);

            // The lowercase "find ?rea" still finds "Find Area", with ? matching the A.
            this.answers.Enqueue(Ok<FindNodeByName>(dialog => dialog.Name = "find ?rea"));
            this.Run("OnFindByName", area.Parent);
            Assert.Same(area, this.view.Tree.SelectedNode.Tag);
            // With no node selected there is nothing to search under.
            this.view.Tree.SelectedNode = null;
            this.answers.Enqueue(Ok<FindNodeByName>(dialog => dialog.Name = "find ?rea"));
            // Invoked directly because Run would select a node first.
            typeof(ISDesignView).GetMethod("OnFindByName", Private).Invoke(this.view, new object[] { this.view, EventArgs.Empty });
            // With nothing to search under, the selection stays empty.
            Assert.Null(this.view.Tree.SelectedNode);

            // A box appears before the references page opens and is answered Yes.
            this.answers.Enqueue(Yes);
            this.Run("OnFindAllReferencing", driver);
            // The driver is referenced only by the panel whose DriverID points to it.
            Assert.Equal(new[] { panel.ValueName }, ((FindAllReferencing)OpenPage<FindAllReferencing>().EditObject).ReferencedBy);
            this.answers.Enqueue(Yes);
            this.Run("OnFindAllReferences", panel);
            Assert.Contains(driver.ValueName, ((FindAllReferences)OpenPage<FindAllReferences>().EditObject).References);
        }

        [Fact]
        public void RenameFromFileRenamesTheCheckedNodes()
        {
            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Rename Site" });
            ISArea north = this.Add(site, new ISArea { Name = "Area N" });
            ISArea south = this.Add(site, new ISArea { Name = "Area S" });
            // The template file takes the site's name plus " Rename Template.txt", saved in the
            // data folder.
            string file = Path.Combine(this.server.DataFolder, "Rename Site Rename Template.txt");
            this.answers.Enqueue(PickFile(file));
            this.Run("OnCreateTemplate", site);
            Assert.True(File.Exists(file));
            // The template's lines give names after a tab; only the two area names are changed.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\tArea N", "\tNorth").Replace("\tArea S", "\tSouth"));

            this.answers.Enqueue(PickFile(file));
            // Two answers in order: first the file dialog, then the rename list, where the south
            // area is unchecked.
            this.answers.Enqueue(Ok<RenameFromFile>(dialog => dialog.RenameOptions.Single(option => option.Target == south).Checked = false));
            this.Run("OnRenameFromFile", site);
            Assert.True(PumpUntil(() => north.Name == "North"));
            // An unchecked node keeps its name.
            Assert.Equal("Area S", south.Name);
        }

        [Fact]
        public void ReplaceAllUserLevelsGivesTheLevelToTheNodesUnder()
        {
            ISUserLevel level = this.Add(this.session.Project.Root_UserLevels, new ISUserLevel { Name = "Replace Level" });
            var template = new ISScreen { Name = "Levels Screen" };
            // The child is added to the template, so the screen arrives with its button in one
            // AddNode.
            template.AddChild(new ISScreenObject { Name = "Button" });
            ISScreen screen = this.Add(this.Screens, template);
            this.answers.Enqueue(Ok<ReplaceAllUserLevel>(dialog => dialog.NewUserLevel = level));
            this.Run("OnReplaceAllUserLevel", screen);
            // screen[0] is the button, which now carries the new level.
            Assert.True(PumpUntil(() => ((ISScreenObject)screen[0]).UserLevel == level));
        }

        [Fact]
        public void ReplicateAndReprogramDoWhatTheirDialogsSay()
        {
            ISScreen screen = this.Add(this.Screens, new ISScreen { Name = "Replicate Screen" });
            // The button starts at Left 10 with Width 50.
            ISScreenObject button = this.Add(screen, new ISScreenObject { Name = "Key", Left = 10, Width = 50 });
            this.answers.Enqueue(Ok<Replicate>(dialog => dialog.HorizontalCount = 3));
            this.Run("OnReplicate", button);
            Assert.True(PumpUntil(() => screen.Count == 3));
            // Copies step by 60, the width 50 plus 10: 10, 70 and 130.
            Assert.Equal(new double[] { 10, 70, 130 }, screen.Cast<ISScreenObject>().Select(copy => copy.Left));

            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Reprogram Site" });
            ISRTU panel = this.Add(this.Add(site, new ISArea { Name = "Reprogram Area" }), new ISRTU { Name = "Reprogram Panel" });
            this.Add(panel, new ISIOPoint { Name = "Relay", HighQueueLabel = "On" });
            this.view.Tree.SelectedNode = this.view.FindTreeNode(this.view.Tree, null, panel);
            // Reprogram works on the selected node, so the panel is selected first.
            typeof(ISDesignView).GetMethod("Reprogram", Private).Invoke(this.view, new object[] { true });
            PropertiesForm page = OpenPage<Reprogram>();
            // The dialog lists the text labels of the panel's points.
            Assert.Equal(new[] { "On" }, ((Reprogram)page.EditObject).Labels);
            Find<Button>(page, "OK").PerformClick();
            // The server reports the counts as an informational message.
            Assert.True(PumpUntil(() => this.messages.Contains("Reprogram Panel: 1 points and 1 text labels reprogrammed.")));
        }

        [Fact]
        public void AddsDriversCommMethodsAndPanelsFromTheServersLists()
        {
            // The dialog takes a driver type from the server's list, and the new driver is named
            // after that type.
            this.answers.Enqueue(Ok<AddDriver>(dialog => dialog.DriverType = "CaldaVan I/O Driver"));
            this.Run("OnAddNode", this.session.Project.Root_Drivers);
            ISDriver driver = null;
            Assert.True(PumpUntil(() => (driver = this.session.Project.Root_Drivers.GetChild<ISDriver>("CaldaVan I/O Driver")) != null));

            // The comm method dialog's defaults create a node named Serial.
            this.answers.Enqueue(Ok<AddCommMethod>(dialog => { }));
            this.Run("OnAddNode", driver);
            Assert.True(PumpUntil(() => this.Child(driver, "Serial") is ISCommMethod));

            ISArea area = this.Add(this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Panel Site" }), new ISArea { Name = "Panel Area" });
            this.answers.Enqueue(f =>
            {
                ((NumericUpDown)typeof(AddPanelForm).GetField("numberToAdd", Private).GetValue(f)).Value = 2;
                f.AcceptButton.PerformClick();
            });
            this.Run("OnAddNode", area);
            Assert.True(PumpUntil(() => area.Count == 2));
            // Each added panel is linked to a driver.
            Assert.All(area, node => Assert.NotNull(((ISRTU)node).Driver));
        }

        [Fact]
        public void SaveSendsThePendingChanges()
        {
            // Save is an item in the status strip's single drop-down button.
            ToolStripItem save = this.form.Controls.OfType<StatusStrip>().Single().Items.OfType<ToolStripDropDownButton>().Single()
                .DropDownItems.OfType<ToolStripItem>().Single(item => item.Text == "Save");
            Assert.True(save.Available);
            string file = Path.Combine(this.server.DataFolder, "project.bin");
            // The file time is set back an hour so the new write can be told apart.
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddHours(-1));
            save.PerformClick();
            // Any time within the last minute shows the file was saved again.
            Assert.True(PumpUntil(() => File.GetLastWriteTimeUtc(file) > DateTime.UtcNow.AddMinutes(-1)));
        }

        [Fact]
        public void ARefusedEditShowsWhyAndKeepsTheDialogOpen()
        {
            ISSite site = this.Add(this.session.Project.Root_SystemLayout, new ISSite { Name = "Refusing Site" });
            this.Add(site, new ISArea { Name = "Taken" });
            ISArea area = this.Add(site, new ISArea { Name = "Free" });
            this.view.OnEditProperties(area);
            PropertiesForm page = OpenPage<ISArea>();
            // "taken" differs only in case from the existing sibling's name and is still refused;
            // a blank name is refused too.
            foreach (string name in new[] { "taken", " " })
            {
                ((ISObject)page.EditObject).Name = name;
                Find<Button>(page, "OK").PerformClick();
                Assert.True(PumpUntil(() => this.messages.Count > 0));
                Assert.Contains(name == " " ? "The name cannot be empty." : "Refusing Site already holds a node named \"Taken\".", this.messages);
                // A refused edit keeps the page open for another try.
                Assert.True(page.Visible);
                this.messages.Clear();
            }

            // Cancel discards the edits, so the area keeps its name.
            Find<Button>(page, "Cancel").PerformClick();
            Assert.Empty(this.Property<List<Form>>("PropertyPages"));
            Assert.Equal("Free", area.Name);
        }

        [Fact]
        public void DropRulesFollowTheKindOfNode()
        {
            ISProject project = this.session.Project;
            ISSite site = this.Add(project.Root_SystemLayout, new ISSite { Name = "Rules Site" });
            ISArea area = this.Add(site, new ISArea { Name = "Rules Area" });
            ISRTU panel = this.Add(area, new ISRTU { Name = "Rules Panel" });
            ISSite other = this.Add(project.Root_SystemLayout, new ISSite { Name = "Other Site" });

            // An area can move to another site, but a site cannot go under its own area, and
            // nothing can go under itself.
            Assert.True(other.CanDrop(area));
            Assert.False(area.CanDrop(site));
            Assert.False(area.CanDrop(area));
            Assert.False(panel.CanDrop(site));
            // A folder takes only nodes of its child type, and folders of that type.
            ISPlaceholder folder = this.Add(project.Root_Documentation, new ISPlaceholder { Name = "Rules Folder", ChildType = typeof(ISDocument) });
            ISDocument document = this.Add(project.Root_Documentation, new ISDocument { Name = "Rules.pdf" });
            // A folder refuses a user and takes a document, since its child type is ISDocument.
            Assert.False(folder.CanDrop(this.session.User));
            Assert.True(folder.CanDrop(document));
            Assert.False(project.Root_ProjectImages.CanDrop(folder));
            // A panel can create children for a screen, but not for a site.
            Assert.True(panel.CanAutoCreateChildFor(new ISScreen()));
            Assert.False(panel.CanAutoCreateChildFor(other));

            // Over the tree, a drop that no rule allows shows no effect.
            TreeNode node = this.view.FindTreeNode(this.view.Tree, null, panel);
            node.EnsureVisible();
            // The point 4 pixels into the panel's node lies over it.
            Point point = this.view.Tree.PointToScreen(new Point(node.Bounds.X + 4, node.Bounds.Y + 4));
            var args = new DragEventArgs(new DataObject(site.ValueName), 0, point.X, point.Y, DragDropEffects.All, DragDropEffects.Move);
            typeof(ISDesignView).GetMethod("tree_DragOver", Private).Invoke(this.view, new object[] { this.view.Tree, args });
            // DragOver sets None because no rule lets a site be dropped on a panel.
            Assert.Equal(DragDropEffects.None, args.Effect);
        }
    }
}
