/*
 * Tests the desktop client's Brineno view and its tag forms against the server fixture. Each test
 * calls LogOn, which builds the main window and starts a 10 ms timer that scans the open forms on
 * every tick: it fills the logon dialog, records message box texts in messages, closes the backup
 * prompt, clicks Yes or OK on the other boxes, and passes Brineno dialogs to the one-shot dialog
 * handler. The tests then write card rows through a session or call private handlers by
 * reflection. They wait with PumpUntil until the grids, the alarm queue or the server's output
 * show the change. Dispose tears down the timer, the client manager and the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISMessaging;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Brineno view and its tag forms, from the main window's logon (as in LiveTests.LogOn).
    /// The Reports button is tested in ReportsTests.
    /// </summary>
    public class BrinenoTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Reflection flags for the private instance members these tests reach: form handlers and
        /// the message box's string fields.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Shared by every test instance, so NewTag locks on it before each draw.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// Supplies the client settings, extra logons, typed server commands and the server's
        /// Output lines.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// The texts of the message boxes seen (the dialog timer answers them)
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// What to do with the next modal dialog of a Brineno form
        /// </summary>
        private Action<Form> dialog;

        /// <summary>
        /// Created only in LogOn, so it is null when a test fails before logon; Dispose therefore
        /// uses ?.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// The main window of the test, closed after it
        /// </summary>
        private DesktopClientForm form;

        /// <summary>
        /// Only keeps the fixture; no window exists until a test calls LogOn.
        /// </summary>
        public BrinenoTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// The timer is disposed first, so no tick runs against a window that is being torn down.
        /// </summary>
        public void Dispose()
        {
            this.timer?.Dispose();
            if (this.form != null)
            {
                // The client manager is disposed before the window it belongs to.
                this.form.ClientManager?.Dispose();
                this.form.Dispose();
            }
        }

        /// <summary>
        /// Shows the main window, which logs on and shows the Live View, and shows the Brineno
        /// view. One timer answers every dialog (with a second one, whichever is due first would
        /// answer the backup prompt): it fills the logon dialog, keeps the texts of message boxes,
        /// answers No to the backup prompt and Yes to the others, and hands the forms' dialogs to
        /// this.dialog
        /// </summary>
        private ISBrinenoView LogOn()
        {
            // Assigned to the field as well as the local, so Dispose can close the window even if
            // an assertion below fails.
            var form = this.form = new DesktopClientForm { ClientSettings = this.server.Settings() };
            // 10 ms keeps dialogs from waiting long. The tick runs on the UI thread, including
            // inside modal loops, so it can answer dialogs that block the test.
            this.timer = new System.Windows.Forms.Timer { Interval = 10 };
            this.timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot, because clicking or closing a form changes
                // Application.OpenForms while the loop runs. Hidden forms are skipped.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    var logon = open as LogonForm;
                    // Only a logon dialog without a Session is filled, so a dialog whose logon
                    // already succeeded is left alone on later ticks.
                    if (logon != null && logon.Session == null)
                    {
                        FillLogon(logon);
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // Takes the box's text from the first non-empty private string field of
                        // its type. For example, a box saying "2 Tag(s) added successfully."
                        // yields that string.
                        string text = open.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)).FirstOrDefault(t => t != null && t.Length > 0);
                        // A box can stay visible across several ticks, so a text is only added the
                        // first time it is seen.
                        if (text != null && !this.messages.Contains(text))
                            this.messages.Add(text);
                        // No to the backup prompt.
                        if (text != null && text.StartsWith("Backup"))
                            open.Close();
                        else
                            (Find<Button>(open, "Yes") ?? Find<Button>(open, "&Yes") ?? Find<Button>(open, "OK")).PerformClick();
                    }
                    else if ((open is BrinenoAddTagsForm || open is BrinenoTagReassignForm || open is ImageCaptureForm) && this.dialog != null)
                    {
                        // The handler is cleared before it runs, so a later tick that still sees
                        // the same form does not run it again. The handler may also set the next
                        // dialog's handler itself.
                        Action<Form> handle = this.dialog;
                        this.dialog = null;
                        handle(open);
                    }
                }
            };
            // The timer starts before Show because the logon dialog is modal and only the timer's
            // ticks can fill it.
            this.timer.Start();
            form.Show();
            // If showing the window did not start a logon, the private OnLogon handler is invoked
            // to start one.
            if (form.ClientManager == null)
                typeof(DesktopClientForm).GetMethod("OnLogon", Private).Invoke(form, new object[] { form, EventArgs.Empty });
            // Logon is finished once the Live View has a session and is visible.
            Assert.True(PumpUntil(() => form.LiveView.Session != null && form.LiveView.Visible));
            // Waits for the first post-logon message box to be seen, so its text is cleared below
            // rather than left in a test's messages.
            Assert.True(PumpUntil(() => this.messages.Count > 0));
            // Times only the synchronous ViewChange call that switches to the Brineno view.
            var watch = Stopwatch.StartNew();
            typeof(DesktopClientForm).GetMethod("ViewChange", Private).Invoke(form, new object[] { form.BrinenoView });
            // Showing the view must not stall.
            Assert.True(watch.ElapsedMilliseconds < 3000, "shown in " + watch.ElapsedMilliseconds + " ms");
            // Drops the logon-time texts, so each test asserts only on the boxes its own steps
            // raise.
            this.messages.Clear();
            return form.BrinenoView;
        }

        /// <summary>
        /// Invokes a private (object, EventArgs) handler by name, passing the owner as the sender.
        /// </summary>
        private static void Call(object owner, string method)
        {
            owner.GetType().GetMethod(method, Private).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        /// <summary>
        /// Random is not thread-safe, hence the lock. Next(1, 250) returns 1 to 249 inclusive.
        /// </summary>
        private static ulong NewTag()
        {
            lock (Numbers)
                return (ulong)Numbers.Next(1, 250);
        }

        private static List<string> Rows(DataGridView grid)
        {
            // Joins the first three cells, e.g. tag 17 held by Ann Lee in room 12 gives "17 Lee,
            // Ann 12". This is the text the tests match on.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value + " " + r.Cells[2].Value).ToList();
        }

        /// <summary>
        /// Adds or updates a SingleCard row through another client's session
        /// </summary>
        private static void Write(SessionInfo session, bool add, Guid id, ulong tag, string last, string first, string room)
        {
            // These columns serve both add and update. token_id identifies the row, and values
            // must stay in the same order as columns.
            var columns = new List<ColumnInfo> { new ColumnInfo("token_id", FieldType.UUID), new ColumnInfo("name_last", FieldType.String), new ColumnInfo("name_first", FieldType.String), new ColumnInfo("room", FieldType.String) };
            var values = new List<object> { id, last, first, room };
            if (add)
            {
                // Only a new row gets its card number, site 0 and format 26; an update leaves them
                // alone.
                columns.AddRange(new[] { new ColumnInfo("card_number", FieldType.Int64), new ColumnInfo("site_code", FieldType.Int64), new ColumnInfo("card_format", FieldType.Byte) });
                // Boxed as long and byte so each value matches its Int64 or Byte column.
                values.AddRange(new object[] { (long)tag, 0L, (byte)26 });
                session.DBAddRow(session.Project.MainDatabase.ID, "extra", "SingleCard", columns, values);
            }
            else
            {
                session.DBUpdateRow(session.Project.MainDatabase.ID, "extra", "SingleCard", columns, values);
            }
        }

        [Fact]
        public void ViewShowsMapTagsAndQueueAndFollowsAnotherClient()
        {
            // The view's session shows what another client's session writes: a row added, then
            // updated, then deleted.
            ISBrinenoView view = this.LogOn();
            SessionInfo other = this.server.Logon();
            Guid id = Guid.NewGuid();
            // NewTag is random and does not check the database, so the match below relies on the
            // name and room as well.
            ulong tag = NewTag();
            Write(other, true, id, tag, "Lee", "Ann", "12");
            DataGridView grid = Field<DataGridView>(view, "tagGrid");
            // On failure, the message lists the grid's rows joined by "|".
            Assert.True(PumpUntil(() => grid.Visible && Rows(grid).Contains(tag + " Lee, Ann 12")), string.Join("|", Rows(grid)));
            Assert.True(PumpUntil(() => view.MapPanel.Visible && Field<AlarmQueueControl>(view, "AlarmQueue").Visible));
            // The alarm queue fills the client area of alarmPanel exactly.
            Assert.Equal(Field<Control>(view, "alarmPanel").ClientSize, Field<AlarmQueueControl>(view, "AlarmQueue").Size);

            // Same id, so this updates the row: the first name and room change.
            Write(other, false, id, tag, "Lee", "Anne", "14");
            Assert.True(PumpUntil(() => Rows(grid).Contains(tag + " Lee, Anne 14")));
            other.DBDeleteRow(other.Project.MainDatabase.ID, "extra", "SingleCard", new List<ColumnInfo> { new ColumnInfo("token_id", FieldType.UUID) }, new List<object> { id });
            // After a delete the check goes by the row Tag, which holds the token id Guid, rather
            // than by text.
            Assert.True(PumpUntil(() => !grid.Rows.Cast<DataGridViewRow>().Any(r => (Guid)r.Tag == id)));
        }

        /// <summary>
        /// Adds, through a session, the tag of Ann Lee with a photo at a number that no card of site
        /// 0 has (asked of the database), and waits for it; returns the number
        /// </summary>
        private static ulong AddTag(SessionInfo session, Guid id)
        {
            // Holds the rows of the UsedTags query once its answer arrives.
            List<List<object>> used = null;
            bool added = false;
            // Other queries' answers leave used unchanged, so only this query's result can end the
            // wait below.
            session.DBTableData += (sender, e) => used = e.QueryID == "UsedTags" ? e.Rows : used;
            // added becomes true once any added row's values contain this id, i.e. the row sent
            // here.
            session.DBRowAdded += (sender, e) => added |= e.Values.Contains(id);
            // Card numbers already used at site 0, in either card table.
            session.DBSQLQuery(session.Project.MainDatabase.ID, "UsedTags",
                "SELECT card_number FROM extra.\"SingleCard\" WHERE site_code = 0 UNION SELECT card_number FROM extra.\"CardToken\" WHERE site_code = 0",
                null, null, 0u, uint.MaxValue);
            Assert.True(PumpUntil(() => used != null));
            // Takes the lowest free number from 1 to 249, e.g. 3 when 1, 2 and 4 are used. It
            // throws if all 249 are taken.
            ulong tag = Enumerable.Range(1, 249).Select(n => (ulong)n).Except(used.Select(row => Convert.ToUInt64(row[0]))).First();
            byte[] photo;
            // A 4×4 PNG encoded to bytes serves as the holder's photo.
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                photo = stream.ToArray();
            }

            var columns = new List<ColumnInfo> { new ColumnInfo("token_id", FieldType.UUID), new ColumnInfo("name_last", FieldType.String), new ColumnInfo("name_first", FieldType.String), new ColumnInfo("card_number", FieldType.Int64), new ColumnInfo("site_code", FieldType.Int64), new ColumnInfo("card_format", FieldType.Byte), new ColumnInfo("photo", FieldType.Json) };
            // The photo bytes go in the photo column, which is declared as Json.
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "SingleCard", columns, new List<object> { id, "Lee", "Ann", (long)tag, 0L, (byte)26, photo });
            Assert.True(PumpUntil(() => added));
            return tag;
        }

        /// <summary>
        /// Deletes a tag through a session
        /// </summary>
        private static void DeleteTag(SessionInfo session, Guid id)
        {
            session.DBDeleteRow(session.Project.MainDatabase.ID, "extra", "SingleCard", new List<ColumnInfo> { new ColumnInfo("token_id", FieldType.UUID) }, new List<object> { id });
        }

        [Fact]
        public void ATagReadAlarmShowsTheHoldersNameAndPhotoWhenSelected()
        {
            // The tag is added through the view's own session, so the view hears of it without
            // another client.
            ISBrinenoView view = this.LogOn();
            Guid id = Guid.NewGuid();
            ulong tag = AddTag(view.Session, id);
            try
            {
                // The fixture's command makes "Reader 1" read the card, which raises an alarm
                // carrying the holder's name and card details.
                this.server.Type("card \"Reader 1\" " + tag);
                var queue = Field<AlarmQueueControl>(view, "AlarmQueue");
                AlarmData alarm = null;
                // alarm is assigned inside the condition so later steps can use it. The wait also
                // requires the queue control to list it.
                Assert.True(PumpUntil(() => (alarm = view.Session.AlarmList.FirstOrDefault(a => a.Card == "Ann Lee (C:" + tag + " S:0 F:26)")) != null && queue.AlarmIndex(alarm.AlarmID) >= 0));
                // Also waits for the tag to appear in the view's tag grid before the alarm is
                // selected.
                Assert.True(PumpUntil(() => Field<DataGridView>(view, "tagGrid").Rows.Cast<DataGridViewRow>().Any(r => (ulong)r.Cells[0].Value == tag)));
                // Selecting the alarm in the queue fills in the holder's name label and photo.
                queue.ChangeSelectedByIndex(queue.AlarmIndex(alarm.AlarmID));
                Assert.Equal("Ann Lee", Field<Label>(view, "tagHolderNameLabel").Text);
                Assert.NotNull(Field<PictureBox>(view, "tagHolderPictureBox").Image);
                Assert.True(Field<PictureBox>(view, "tagHolderPictureBox").Visible);
            }
            finally
            {
                // Runs even when an assertion fails, so the tag is not left for later runs.
                DeleteTag(view.Session, id);
            }
        }

        [Fact]
        public void TagFormDownloadsTheSelectedTagThroughTheReceiver()
        {
            ISBrinenoView view = this.LogOn();
            Guid id = Guid.NewGuid();
            ulong tag = AddTag(view.Session, id);
            // The edit form is built on the session alone, independent of the view.
            var edit = new BrinenoTagEditForm(view.Session);
            try
            {
                edit.Show();
                Assert.True(Field<GroupBox>(edit, "downloadGroup").Visible);
                // The download area defaults to the receiver driver.
                Assert.Equal("Brineno Receiver", Field<ComboBox>(edit, "downloadAreaCombo").Text);
                DataGridView grid = Field<DataGridView>(edit, "tagGrid");
                // Rows carry the token id in Tag, so the tag is found by id, not by number.
                Assert.True(PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (Guid)r.Tag == id)));
                // Clears the automatic selection so only this tag is selected; Single throws if
                // the id appears twice.
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().Single(r => (Guid)r.Tag == id).Selected = true;
                // The download group is enabled only while a tag is selected.
                Assert.True(Field<GroupBox>(edit, "downloadGroup").Enabled);
                Call(edit, "OnDownload");
                // The server's output names the receiver driver by its ID, so that ID is looked up
                // in the project.
                uint receiver = view.Session.Project.Root_Drivers.GetChild<CaldaVan.ISTree.ISDriver>("Brineno Receiver").ID;
                Assert.True(PumpUntil(() =>
                {
                    // Output is read under its own lock while the fixture may be adding lines.
                    lock (this.server.Output)
                        return this.server.Output.Any(line => line != null && line.Contains("download of card " + id + " through receiver " + receiver));
                }));
            }
            finally
            {
                edit.Close();
                DeleteTag(view.Session, id);
            }
        }

        [Fact]
        public void TagEditAssignsEditsReassignsUnassignsAndDeletesTags()
        {
            // Walks one pair of tags through every edit: add a range, assign, reassign, unassign
            // and delete.
            ISBrinenoView view = this.LogOn();
            var edit = new BrinenoTagEditForm(view.Session);
            edit.Show();
            DataGridView grid = Field<DataGridView>(edit, "tagGrid");
            // Returns the last grid row with that tag number, or null when none is listed.
            Func<ulong, DataGridViewRow> row = n => grid.Rows.Cast<DataGridViewRow>().LastOrDefault(r => (ulong)r.Cells[0].Value == n);
            // Tags left by earlier runs stay in the database, so the two new numbers must be unlisted:
            // the first load (which counts the tags, none too) must be in.
            Assert.True(PumpUntil(() => Field<RadioButton>(edit, "allTags").Text.StartsWith("All (")));
            // Picks, in random order, a number n where neither n nor n+1 is listed, e.g. first 5
            // and second 6 when both are free.
            ulong first = Enumerable.Range(1, 249).Select(n => (ulong)n).Where(n => row(n) == null && row(n + 1) == null).OrderBy(n => NewTag()).First(), second = first + 1;
            // The add dialog runs in range mode from first to second and submits itself.
            this.dialog = form =>
            {
                var add = (BrinenoAddTagsForm)form;
                Field<RadioButton>(add, "addTagRange").Checked = true;
                Field<TextBox>(add, "from").Text = first.ToString();
                Field<TextBox>(add, "to").Text = second.ToString();
                Call(add, "OnAddTags");
            };
            // Opens the modal add dialog; the timer passes it to the handler above.
            Call(edit, "OnAddTags");
            // The tags whose details the form has asked for (on each selection change) and has been
            // sent (and has shown, once pumped). A tag's details are in once every request for them
            // is answered: a tag added to an empty grid is selected, and asked for, before the test
            // selects it, and that answer must not pass for the later one, which would overwrite
            // what the test types.
            var requested = new List<Guid>();
            var shown = new List<Guid>();
            // Each selection change records the tag whose details the form will ask for.
            grid.SelectionChanged += (o, e) => requested.Add(edit.SelectedTagID);
            // Answers arrive off the form's handling; BeginInvoke queues the record onto the UI
            // thread, behind the form's own display of them.
            view.Session.DBTableData += (o, e) =>
            {
                if (e.QueryID == "DCAVTagDetailsLoad" && e.Rows.Count > 0)
                    edit.BeginInvoke(new Action(() => shown.Add((Guid)e.Rows[0][0])));
            };
            // A row is loaded when its answers equal its requests. For example, an automatic
            // selection and then the test's selection make 2 requests, so 2 answers are needed.
            Func<DataGridViewRow, bool> loaded = r => shown.Contains((Guid)r.Tag) && shown.Count(id => id == (Guid)r.Tag) == requested.Count(id => id == (Guid)r.Tag);
            // The success box confirms that both tags were added, and the timer has already
            // clicked it.
            Assert.True(PumpUntil(() => row(first) != null && row(second) != null && this.messages.Contains("2 Tag(s) added successfully.")), string.Join("|", Rows(grid)));

            // Assign the first tag: names, room, notes and admission date, then Apply.
            grid.ClearSelection();
            row(first).Selected = true;
            Assert.True(PumpUntil(() => loaded(row(first))));
            // OnAdmit runs before the fields are typed in, so whatever it resets does not
            // overwrite them.
            Call(edit, "OnAdmit");
            Field<TextBox>(edit, "lastNameEdit").Text = "Lee";
            Field<TextBox>(edit, "firstNameEdit").Text = "Ann";
            Field<TextBox>(edit, "roomEdit").Text = "12";
            Field<TextBox>(edit, "descriptionEdit").Text = "quiet";
            Field<DateTimePicker>(edit, "admissionDatePicker").Value = new DateTime(2026, 1, 2);
            // The photo dialog is closed without taking a picture.
            this.dialog = form => form.Close();
            // OnLoadPhoto opens the image capture form, which the handler above closes.
            Call(edit, "OnLoadPhoto");
            Call(edit, "OnApply");
            // The edit grid shows the name as "Last, First" and the room in the third column.
            Assert.True(PumpUntil(() => (string)row(first).Cells[1].Value == "Lee, Ann" && (string)row(first).Cells[2].Value == "12"));
            // The view's own grid follows the same change.
            Assert.True(PumpUntil(() => Rows(Field<DataGridView>(view, "tagGrid")).Contains(first + " Lee, Ann 12")));

            // Reassign to the second tag, then unassign it (the timer answers Yes).
            grid.ClearSelection();
            row(first).Selected = true;
            Assert.True(PumpUntil(() => loaded(row(first))));
            // The description typed before Apply survives a reload of the details.
            Assert.Equal("quiet", Field<TextBox>(edit, "descriptionEdit").Text);
            // The reassign dialog gets the second tag's number, then its accept button is clicked.
            this.dialog = form =>
            {
                Field<TextBox>(form, "tagNumber").Text = second.ToString();
                ((BrinenoTagReassignForm)form).AcceptButton.PerformClick();
            };
            Call(edit, "OnReassign");
            // After reassigning, the holder moves to the second tag and the first shows
            // "Unassigned".
            Assert.True(PumpUntil(() => (string)row(second).Cells[1].Value == "Lee, Ann" && (string)row(first).Cells[1].Value == "Unassigned"));
            grid.ClearSelection();
            row(second).Selected = true;
            // Also waits until the fields show the holder and the assigned-to combo is on its
            // second entry before discharging.
            Assert.True(PumpUntil(() => loaded(row(second)) && Field<TextBox>(edit, "lastNameEdit").Text == "Lee" && Field<ComboBox>(edit, "assignedToCombo").SelectedIndex == 1));
            // The confirmation box is answered Yes by the timer.
            Call(edit, "OnDischarge");
            Assert.True(PumpUntil(() => (string)row(second).Cells[1].Value == "Unassigned"));

            // Delete both tags.
            foreach (ulong tag in new[] { first, second })
            {
                grid.ClearSelection();
                row(tag).Selected = true;
                // The delete confirmation is also answered Yes by the timer.
                Call(edit, "OnDeleteTag");
                Assert.True(PumpUntil(() => row(tag) == null));
            }

            edit.Close();
        }

        [Fact]
        public void AddTagsRejectsABackwardRangeAndAnInvalidNumber()
        {
            // Logs on only so the timer answers and records this form's message boxes.
            this.LogOn();
            // The form is created directly and disposed by using.
            using (var add = new BrinenoAddTagsForm())
            {
                add.Show();
                Field<RadioButton>(add, "addTagRange").Checked = true;
                Field<TextBox>(add, "from").Text = "9";
                Field<TextBox>(add, "to").Text = "3";
                // A backward range, 9 to 3, leaves DialogResult at None, so the dialog stays open.
                Call(add, "OnAddTags");
                Assert.Equal(DialogResult.None, add.DialogResult);
                // "x" is not a number, so the check fails and shows a box.
                Assert.False(add.ValidateTagNumber("x", "Tag number"));
                // The only texts recorded, in order: first the range's box, then the number's box.
                Assert.Equal(new[] { "From tag number must be less than To tag number.", "Tag number is invalid." }, this.messages);
            }
        }
    }
}
