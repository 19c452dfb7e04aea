/*
 * Drives the desktop client's main window against the shared server fixture to check the Live
 * View, the alarm queue and alarm dialogs, pop-ups, card activity, the database grid and the debug
 * log. Most tests call LogOn first. It shows a new window and starts a 50 ms UI timer that fills
 * the logon dialog, answers message boxes and hands one alarm dialog to whatever handler the test
 * put in onAlarmDialog. Tests then type commands into the server and poll with PumpUntil until the
 * client shows the result. Some tests also log a second session on through the fixture to see that
 * a message reaches every client. Non-public client members are reached through reflection with
 * the Private flags.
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
using CaldaVan.ISTree;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Live View, the alarm queue, pop-ups and screen controls, from the main window's logon.
    /// </summary>
    public class LiveTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Instance non-public members only; every reflection lookup in the class uses these flags,
        /// so a member that became static or public would not be found and the following Invoke or
        /// GetValue would fail on a null.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// One fixture is shared by all tests of the class, so server state outlives a test; that
        /// is why cards, names and statuses are made unique per test.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// The main window of the test, closed after it
        /// </summary>
        private DesktopClientForm form;

        /// <summary>
        /// What the dialog timer does with an open alarm dialog (it is closed afterwards)
        /// </summary>
        private Action<AlarmDialog> onAlarmDialog;

        public LiveTests(ServerFixture server)
        {
            this.server = server;
        }

        public void Dispose()
        {
            // The form is null for a test that never calls LogOn, such as
            // ClearingWaitsForTheAcknowledgementAndTheReport; the client manager is released
            // before the window, and may itself be null if no logon took place.
            if (this.form != null)
            {
                this.form.ClientManager?.Dispose();
                this.form.Dispose();
            }
        }

        /// <summary>
        /// Shows the main window, which logs on and shows the Live View; a timer fills the logon
        /// dialog, hands an alarm dialog to onAlarmDialog and answers Yes to other message boxes
        /// </summary>
        internal ISLiveView LogOn()
        {
            // Kept in the field before anything can fail, so Dispose closes the window even when
            // an assertion below throws.
            var form = this.form = new DesktopClientForm { ClientSettings = this.server.Settings() };
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, so the
            // handler runs during Show, inside modal dialogs and inside PumpUntil loops.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot because the handlers below open and close forms, which
                // would change Application.OpenForms during the loop; hidden forms are skipped.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    var logon = open as LogonForm;
                    // A logon dialog that already has a session is done, and filling it again on a
                    // later tick would submit it a second time.
                    if (logon != null && logon.Session == null)
                    {
                        FillLogon(logon);
                    }
                    else if (open is AlarmDialog && this.onAlarmDialog != null)
                    {
                        // The handler is taken out of the field before it runs, so it is used once
                        // even when it pumps messages or the dialog stays open over later ticks; a
                        // test that needs another dialog must set a new handler.
                        Action<AlarmDialog> handle = this.onAlarmDialog;
                        this.onAlarmDialog = null;
                        handle((AlarmDialog)open);
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        (Find<Button>(open, "Yes") ?? Find<Button>(open, "&Yes") ?? Find<Button>(open, "OK")).PerformClick();
                    }
                }
            };
            // Disposing the timer with the window stops its ticks from reaching the next test's
            // forms.
            form.Disposed += (sender, e) => timer.Dispose();
            timer.Start();
            form.Show();
            // If showing the window did not create a client manager, the private logon handler is
            // called directly with the form as sender, as its event would.
            if (form.ClientManager == null)
                typeof(DesktopClientForm).GetMethod("OnLogon", Private).Invoke(form, new object[] { form, EventArgs.Empty });
            // Fails the test if the Live View has no session or is still hidden when PumpUntil
            // gives up.
            Assert.True(PumpUntil(() => form.LiveView.Session != null && form.LiveView.Visible));
            return form.LiveView;
        }

        /// <summary>
        /// Presses and releases the mouse on a screen object of the live screen, as the operator does
        /// </summary>
        private static void Click(ISLiveView view, string name)
        {
            // Searches only the live screen's direct children (the false argument), so a named
            // object must sit at the top of the screen.
            ISScreenObject target = view.Session.LiveScreen.FindChild<ISScreenObject>(name, false);
            // Aims at the object's centre: with Left 100, Width 40, Top 20 and Height 10 the point
            // is (120, 25); the int casts drop any fraction.
            var at = new MouseEventArgs(MouseButtons.Left, 1, (int)(target.Left + target.Width / 2), (int)(target.Top + target.Height / 2), 0);
            // These parameter types pick the (object, MouseEventArgs) handler overloads.
            Type[] handler = { typeof(object), typeof(MouseEventArgs) };
            // Down and then up at the same point, as one left click on the object.
            typeof(ISLiveView).GetMethod("OnMouseDown", Private, null, handler, null).Invoke(view, new object[] { view, at });
            typeof(ISLiveView).GetMethod("OnMouseUp", Private, null, handler, null).Invoke(view, new object[] { view, at });
        }

        /// <summary>
        /// The alarm of a point in a session's alarm list, or null
        /// </summary>
        private static AlarmData AlarmOf(SessionInfo session, string point)
        {
            // The list is locked while it is scanned, so the scan does not overlap other code that
            // locks the same list.
            lock (session.AlarmList)
            {
                // The point is looked up recursively in the project each time the predicate runs;
                // the first alarm with that point's ID wins, and null means no alarm for it.
                return session.AlarmList.FirstOrDefault(a => a.PointID == session.Project.FindChild<ISIOPoint>(point, true).ID);
            }
        }

        /// <summary>
        /// The alarm queue control of the main window
        /// </summary>
        private AlarmQueueControl Queue()
        {
            // The queue control sits in a non-public property of the window's ISAlarmQueue, so it
            // is read through reflection.
            return (AlarmQueueControl)typeof(ISAlarmQueue).GetProperty("AlarmQueue", Private).GetValue(this.form.AlarmQueue);
        }

        /// <summary>
        /// True once any server output line contains the text, false if PumpUntil times out; null
        /// lines are skipped.
        /// </summary>
        private bool ServerWrote(string text)
        {
            return PumpUntil(() =>
            {
                // The fixture's output list is locked while it is read, so the scan does not
                // overlap other code that locks it.
                lock (this.server.Output)
                {
                    return this.server.Output.Any(line => line != null && line.Contains(text));
                }
            });
        }

        /// <summary>
        /// A card number of its own, far above the Brineno tags
        /// </summary>
        private static uint NewCard()
        {
            // Seeding from a new Guid keeps two calls in quick succession from sharing a seed;
            // Next excludes its upper bound, so the value runs from 1000000 to int.MaxValue - 1
            // and fits both uint and the Int64 column.
            return (uint)new Random(Guid.NewGuid().GetHashCode()).Next(1000000, int.MaxValue);
        }

        /// <summary>
        /// Adds a person with a card (site 0, format 26) through a session and waits for both rows
        /// </summary>
        private static void AddCard(SessionInfo session, uint card, string first, string last, DateTime? deactivate)
        {
            // Both rows carry this key (id in AllPersonnel, personnel_id in CardToken), so
            // counting the added rows that contain it reaches 2 only when both have arrived.
            Guid person = Guid.NewGuid();
            int added = 0;
            // The handler is never removed and keeps counting on the session after the method
            // returns.
            session.DBRowAdded += (sender, e) => added += e.Values.Contains(person) ? 1 : 0;
            Func<string, CaldaVan.ISMessaging.FieldType, CaldaVan.ISMessaging.ColumnInfo> column = (name, type) => new CaldaVan.ISMessaging.ColumnInfo(name, type);
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "AllPersonnel",
                new[] { column("id", CaldaVan.ISMessaging.FieldType.Guid), column("name_first", CaldaVan.ISMessaging.FieldType.String), column("name_last", CaldaVan.ISMessaging.FieldType.String) },
                new object[] { person, first, last });
            // The values are cast to match the declared column types: the card to long for Int64
            // and the format to short for Int16; deactivate may be null for a card with no end
            // date.
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "CardToken",
                new[] { column("token_id", CaldaVan.ISMessaging.FieldType.Guid), column("personnel_id", CaldaVan.ISMessaging.FieldType.Guid), column("card_number", CaldaVan.ISMessaging.FieldType.Int64),
                    column("site_code", CaldaVan.ISMessaging.FieldType.Int64), column("card_format", CaldaVan.ISMessaging.FieldType.Int16), column("deactivate_date", CaldaVan.ISMessaging.FieldType.DateTime) },
                new object[] { Guid.NewGuid(), person, (long)card, 0L, (short)26, deactivate });
            Assert.True(PumpUntil(() => added == 2));
        }

        [Fact]
        public void CardReadsShowInTheCardActivityControlAtEveryClient()
        {
            // The window's session shows the reads in its control, and a second session checks the
            // events that every client receives.
            ISLiveView view = this.LogOn();
            SessionInfo other = this.server.Logon();
            var otherReads = new List<CardActivityArgs>();
            other.CardActivity += (sender, e) => otherReads.Add(e);
            CardActivity activity = view.CustomControls.Values.OfType<CardActivity>().Single();
            // The known card is put on record through the second session; the unknown one never
            // is.
            uint known = NewCard(), unknown = NewCard();
            AddCard(other, known, "Ann", "Reader", null);

            this.server.Type("card \"Reader 1\" " + known);
            this.server.Type("card \"Reader 1\" " + unknown);
            // Newest first: the holder's name and card number, else the fallbacks of a card not on record.
            Assert.True(PumpUntil(() => activity.CardReads[0] != null && activity.CardReads[0].CardNumber == unknown));
            // The two rows also fix the value types: the card with no record is compared as a
            // uint, and the recorded one as the long read back from the database.
            Assert.Equal(new object[] { "** Not In DB **", "** Not In DB **", unknown }, activity.Rows[0]);
            Assert.Equal(new object[] { "Ann", "Reader", (long)known }, activity.Rows[1]);
            // The newest read is the unknown card (not valid), and the one before it is the
            // recorded card (valid).
            Assert.Equal(new[] { false, true }, activity.CardReads.Take(2).Select(read => read.IsValidRead));
            Assert.True(PumpUntil(() => otherReads.Count == 2));
            // The second session gets card data only for the recorded card, and its events arrive
            // in the order typed.
            Assert.Equal(new[] { true, false }, otherReads.Select(e => e.CardData != null));
            // The second session is closed here because Dispose only releases the window's client
            // manager.
            other.ClientManager.Dispose();
        }

        [Fact]
        public void UnknownAndDeactivatedCardsAlarmWithTheCard()
        {
            ISLiveView view = this.LogOn();
            uint unknown = NewCard(), deactivated = NewCard();
            // The deactivation date is a day in the past, so the card is on record but no longer
            // active.
            AddCard(view.Session, deactivated, "Old", "Card", DateTime.Now.AddDays(-1));
            this.server.Type("card \"Reader 1\" " + unknown);
            this.server.Type("card \"Reader 1\" " + deactivated);
            // The trailing space after the number keeps a card such as 12345 from also matching
            // the text of 123456.
            Func<uint, AlarmData> alarm = card =>
            {
                lock (view.Session.AlarmList)
                {
                    return view.Session.AlarmList.FirstOrDefault(a => a.Card != null && a.Card.Contains("(C:" + card + " "));
                }
            };
            Assert.True(PumpUntil(() => alarm(unknown) != null && alarm(deactivated) != null));
            // The card text reads "holder (C:card S:site F:format)", with "Unknown" as the holder
            // of a card that has no record.
            Assert.Equal(new[] { "Reader 1 Not in database", "Unknown (C:" + unknown + " S:0 F:26)" }, new[] { alarm(unknown).Description, alarm(unknown).Card });
            Assert.Equal(new[] { "Reader 1 Card deactivated", "Old Card (C:" + deactivated + " S:0 F:26)" }, new[] { alarm(deactivated).Description, alarm(deactivated).Card });

            // The alarm's dialog offers its card record.
            bool viewCardRecord = false;
            // The handler only reads the button's visibility and closes the dialog.
            this.onAlarmDialog = dialog =>
            {
                viewCardRecord = Field<Button>(dialog, "viewCardRecordButton").Visible;
                dialog.Close();
            };
            AlarmQueueControl queue = this.Queue();
            // The queue lists the alarm some time after the session does, so the test waits for a
            // non-negative index before selecting it.
            Assert.True(PumpUntil(() => queue.AlarmIndex(alarm(unknown).AlarmID) >= 0));
            queue.ChangeSelectedByIndex(queue.AlarmIndex(alarm(unknown).AlarmID));
            // The assertion below is checked right after OnSelect, so the timer must have handled
            // the dialog before OnSelect returned.
            queue.OnSelect(queue, EventArgs.Empty);
            Assert.True(viewCardRecord);
        }

        [Fact]
        public void LiveViewShowsAHighPointsObjectInItsFlashingState()
        {
            ISLiveView view = this.LogOn();
            Assert.Equal("Main Screen", view.Session.LiveScreen.Name);
            ISScreenObject indicator = view.Session.LiveScreen.FindChild<ISScreenObject>("Point 1 Indicator", false);
            // State 0 is the object's resting state before the point goes high.
            Assert.Equal(0, indicator.CurrentState);

            this.server.Type("high Point 1");
            Assert.True(PumpUntil(() => indicator.CurrentState == 1));
            // The view repaints the object in both states of the flash.
            var painted = new HashSet<bool>();
            // The set stores FlashOn at each repaint, so a count of 2 means the object was painted
            // both on and off.
            view.Paint += (sender, e) => painted.Add(indicator.FlashOn);
            Assert.True(PumpUntil(() => painted.Count == 2));

            this.server.Type("low Point 1");
            // Bringing the point low returns the object to state 0.
            Assert.True(PumpUntil(() => indicator.CurrentState == 0));
        }
    
        [Fact]
        public void AlarmIsAcknowledgedAndClearedAtEveryClient()
        {
            ISLiveView view = this.LogOn();
            SessionInfo other = this.server.Logon();
            var statuses = new List<string>();
            // Each status event from the second session is recorded as "Acked/Cleared", in order
            // of arrival.
            other.AlarmStatus += (sender, e) => statuses.Add(e.Acked + "/" + e.Cleared);
            this.server.Type("high Point 1");
            // Both sessions must hold the alarm before the queue is used.
            Assert.True(PumpUntil(() => AlarmOf(view.Session, "Point 1") != null && AlarmOf(other, "Point 1") != null));
            AlarmData alarm = AlarmOf(view.Session, "Point 1");

            // Selecting the alarm in the queue opens the dialog: Acknowledge, then Clear.
            AlarmQueueControl queue = this.Queue();
            Assert.True(PumpUntil(() => queue.AlarmIndex(alarm.AlarmID) >= 0));
            bool opened = false;
            this.onAlarmDialog = dialog =>
            {
                opened = true;
                // Acknowledge and Clear are pressed one after the other in the same dialog; the
                // Point 1 alarm needs no comment to clear.
                Field<Button>(dialog, "ackClearButton1").PerformClick();
                Field<Button>(dialog, "ackClearButton2").PerformClick();
            };
            queue.ChangeSelectedByIndex(queue.AlarmIndex(alarm.AlarmID));
            queue.OnSelect(queue, EventArgs.Empty);
            // Shows that the dialog was handled before OnSelect returned.
            Assert.True(opened);
            Assert.True(PumpUntil(() => AlarmOf(other, "Point 1") == null && AlarmOf(view.Session, "Point 1") == null));
            // Exactly two statuses reach the other client: acknowledged, then acknowledged and
            // cleared.
            Assert.Equal(new[] { "True/False", "True/True" }, statuses);
            // The queue drops the alarm after the session lists do.
            Assert.True(PumpUntil(() => queue.AlarmIndex(alarm.AlarmID) < 0));
        }

        [Fact]
        public void AnAlarmThatRequiresAReportWaitsForAComment()
        {
            ISLiveView view = this.LogOn();
            this.server.Type("high Point 2");
            // The queue must list the alarm as well as the session, or the server's select action
            // below would find nothing to open.
            Assert.True(PumpUntil(() => AlarmOf(view.Session, "Point 2") != null && this.Queue().AlarmIndex(AlarmOf(view.Session, "Point 2").AlarmID) >= 0));

            // The server opens the point's alarm in the queue (ExecuteAction).
            var enabled = new List<string>();
            this.onAlarmDialog = dialog =>
            {
                Button ack = Field<Button>(dialog, "ackClearButton1");
                Button clear = Field<Button>(dialog, "ackClearButton2");
                TextBox comments = Field<TextBox>(dialog, "comments");
                // Records the buttons' enabled states three times: with no comment, with a comment
                // of spaces only, and with real text. Only real text enables Acknowledge, and
                // Clear stays off until the alarm is acknowledged.
                enabled.Add(ack.Enabled + "/" + clear.Enabled);
                comments.Text = "   ";
                enabled.Add(ack.Enabled + "/" + clear.Enabled);
                comments.Text = "Guard found the door open";
                enabled.Add(ack.Enabled + "/" + clear.Enabled);
                ack.PerformClick();
                clear.PerformClick();
            };
            // The server action selects the alarm in the queue, which opens the dialog that the
            // timer hands to the handler.
            this.server.Type("action AlarmQueueSelect \"Point 2\"");
            Assert.True(PumpUntil(() => enabled.Count == 3));
            Assert.Equal(new[] { "False/False", "False/False", "True/False" }, enabled);
            // With the comment in place, Acknowledge and then Clear remove the alarm from the
            // session.
            Assert.True(PumpUntil(() => AlarmOf(view.Session, "Point 2") == null));

            // Acknowledged elsewhere without a comment: the comment enables Clear, not Acknowledge.
            using (var acked = new AlarmDialog(view.Session, view.Session.IMLayout, new AlarmData { AckRequired = true, Acked = true, ReportRequired = true, Comments = string.Empty }))
            {
                acked.Show();
                Field<TextBox>(acked, "comments").Text = "Door closed";
                // Acknowledge stays disabled because the alarm is already acknowledged, while the
                // comment alone enables Clear.
                Assert.Equal("False/True", Field<Button>(acked, "ackClearButton1").Enabled + "/" + Field<Button>(acked, "ackClearButton2").Enabled);
            }
        }

        [Fact]
        public void ClearingWaitsForTheAcknowledgementAndTheReport()
        {
            SessionInfo session = this.server.Logon();
            // The alarm is put straight into the session's list with ID 1, so ClearAlarm checks it
            // without the server.
            var alarm = new AlarmData { AlarmID = 1, AckRequired = true, ReportRequired = true };
            session.AlarmList.Add(alarm);
            bool cleared, ackRequired, commentRequired;
            // With the alarm not yet acknowledged, the call reports only that acknowledgement is
            // needed and does not clear it.
            session.ClearAlarm(1, "Seen", out cleared, out ackRequired, out commentRequired);
            Assert.Equal(new[] { false, true, false }, new[] { cleared, ackRequired, commentRequired });
            alarm.Acked = true;
            // Once the alarm is acknowledged, a comment of one space still counts as missing.
            session.ClearAlarm(1, " ", out cleared, out ackRequired, out commentRequired);
            Assert.Equal(new[] { false, false, true }, new[] { cleared, ackRequired, commentRequired });
            // Acknowledged and commented, the alarm clears and no flag is set.
            session.ClearAlarm(1, "Seen", out cleared, out ackRequired, out commentRequired);
            Assert.Equal(new[] { true, false, false }, new[] { cleared, ackRequired, commentRequired });

            // The server refuses to clear an alarm that is not acknowledged, whoever asks.
            this.server.Type("high Camera 1 Motion");
            Assert.True(PumpUntil(() => AlarmOf(session, "Camera 1 Motion") != null));
            // The clear message is sent directly, past the client's own checks, so only the server
            // can stop it.
            session.SendMessage(new CaldaVan.ISMessaging.ClearAlarmMessage { AlarmID = AlarmOf(session, "Camera 1 Motion").AlarmID, Comments = "Seen" });
            Assert.True(this.ServerWrote("refused: not acknowledged"));
            // The refused alarm stays in the session's list.
            Assert.NotNull(AlarmOf(session, "Camera 1 Motion"));
        }

        [Fact]
        public void ClickingObjectsChangesTheScreenAndOpensPopups()
        {
            ISLiveView view = this.LogOn();
            Click(view, "Database Screen");
            // A click on the object named after a screen makes that screen the live one; the next
            // click goes back.
            Assert.True(PumpUntil(() => view.Session.LiveScreen.Name == "Database Screen"));
            Click(view, "Main Screen");
            Assert.True(PumpUntil(() => view.Session.LiveScreen.Name == "Main Screen"));

            Click(view, "Open Popup");
            // Popups is keyed, and the click adds one window to it.
            Assert.True(PumpUntil(() => view.Popups.Count == 1));
            PopUpForm popup = view.Popups.Values.Single();
            Assert.Equal("Popup 1", popup.PopupScreen.Name);
            Assert.True(popup.Visible);
            popup.Close();
            // Closing removes the pop-up from the collection at once, with no message pumping.
            Assert.Empty(view.Popups);
            // The server logs the close with the pop-up screen's ID.
            Assert.True(this.ServerWrote("popup " + popup.PopupScreen.ID + " closed"));

            Click(view, "Open Popup Queue");
            Assert.True(PumpUntil(() => view.PopupQueues.Count == 1));
            Assert.Equal(new Point(200, 200), view.PopupQueues.Values.Single().Location);
        }

        [Fact]
        public void ConsoleActionChangesToTheScreenThatItNames()
        {
            ISLiveView view = this.LogOn();
            // Main Screen holds a button of the same name; the action needs the screen.
            this.server.Type("action ScreenChange \"Database Screen\"");
            Assert.True(PumpUntil(() => view.Session.LiveScreen.Name == "Database Screen"));
        }

        [Fact]
        public void DatabaseGridLoadsRowsAndRunsItsRecordCommands()
        {
            ISLiveView view = this.LogOn();
            // The last name is "Live" plus eight hex digits, so the search finds only this test's
            // rows on the shared server.
            string last = "Live" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Bob's key sorts before Ann's.
            Guid[] keys = { Guid.NewGuid(), Guid.NewGuid() };
            Array.Sort(keys);
            var columns = new List<CaldaVan.ISMessaging.ColumnInfo>
            {
                new CaldaVan.ISMessaging.ColumnInfo("id", CaldaVan.ISMessaging.FieldType.Guid),
                new CaldaVan.ISMessaging.ColumnInfo("name_first", CaldaVan.ISMessaging.FieldType.String),
                new CaldaVan.ISMessaging.ColumnInfo("name_last", CaldaVan.ISMessaging.FieldType.String),
            };
            // The first name given the greater key is added first; the second is added with the
            // smaller key.
            view.Session.DBAddRow(view.Session.Project.MainDatabase.ID, "extra", "AllPersonnel", columns, new List<object> { keys[1], "Ann", last });
            view.Session.DBAddRow(view.Session.Project.MainDatabase.ID, "extra", "AllPersonnel", columns, new List<object> { keys[0], "Bob", last });
            Click(view, "Database Screen");
            // The grid gets its rows only after the Database Screen has loaded, so this waits for
            // any grid with rows.
            Assert.True(PumpUntil(() => view.CustomControls.Values.OfType<DatabaseGrid>().Any(g => g.Rows != null)));
            DatabaseGrid grid = view.CustomControls.Values.OfType<DatabaseGrid>().Single();
            // Single throws unless exactly one field control has the name.
            Func<string, DatabaseField> field = name => view.CustomControls.Values.OfType<DatabaseField>().Single(f => f.FieldControl.Name == name);
            Func<int> rows = () => grid.Rows.Count;

            // Search: the field controls take the criteria; Save saves nothing meanwhile.
            var dataGrid = (DataGridView)typeof(DatabaseGrid).GetProperty("Grid", Private).GetValue(grid);
            Click(view, "Search");
            // The first Search click only enters search mode, in which the field controls take the
            // criteria.
            Assert.True(PumpUntil(() => grid.Searching));
            // Save during a search leaves the grid searching and its view disabled.
            grid.OnSave();
            Assert.True(grid.Searching && !dataGrid.Enabled);
            field("name_last").EditControl.Text = last;
            // The second Search click runs the search with the last-name criterion.
            Click(view, "Search");
            Assert.True(PumpUntil(() => rows() == 2 && field("name_first").EditControl.Text == "Ann"));
            // Next and Previous move between the two found records, which the first-name field
            // follows.
            Click(view, "Next");
            Assert.True(PumpUntil(() => field("name_first").EditControl.Text == "Bob"));
            Click(view, "Previous");
            Assert.True(PumpUntil(() => field("name_first").EditControl.Text == "Ann"));

            Click(view, "Edit");
            Assert.True(PumpUntil(() => grid.Editing));
            field("notes").EditControl.Text = "Edited";
            Click(view, "Save");
            // After Save, the first row holds the edited notes.
            Assert.True(PumpUntil(() => grid.Rows[0].Contains("Edited")));

            // Ordering by a field sorts the grid (by first name, then by key: Bob before Ann);
            // each grid row still picks its own entry of Rows.
            foreach (string name in new[] { "name_first", "id" })
            {
                // The OrderBy command is handled directly, with the ID of the field to sort by.
                grid.OnDBGridMessage(new CaldaVan.ISMessaging.DBGridMessage { Command = CaldaVan.ISMessaging.DBGridMessage.CommandType.OrderBy, TargetID = grid.Table.GetField(name).ID });
                // For each row index, the first value in Rows must equal the first cell shown, so
                // sorting the view does not mismatch rows.
                Assert.All(Enumerable.Range(0, rows()), i => Assert.Equal(grid.Rows[i][0], dataGrid.Rows[i].Cells[0].Value));
            }

            // The last sort is by key, and the smaller key belongs to the record whose first name
            // is Bob.
            Assert.Contains("Bob", grid.Rows[0]);
            Click(view, "Add");
            Assert.True(PumpUntil(() => grid.Adding));
            field("name_first").EditControl.Text = "Cy";
            field("name_last").EditControl.Text = last;
            Click(view, "Save");
            // Waits for a third row whose fourth value is a Guid once the added record is saved.
            Assert.True(PumpUntil(() => rows() == 3 && grid.Rows[2][3] is Guid));
            Click(view, "Delete");
            Assert.True(PumpUntil(() => rows() == 2));

            // Filter: the rows whose last name is the value node's name.
            Click(view, "Filter: Smith");
            // The filter keeps only rows whose second value is "Smith", so none of this test's
            // rows may remain.
            Assert.True(PumpUntil(() => grid.Rows.All(r => (string)r[1] == "Smith") && !grid.Rows.Any(r => (string)r[1] == last)));
        }

        [Fact]
        public void DebugTabShowsLogLines()
        {
            ISLiveView view = this.LogOn();
            ISAlarmQueue queue = this.form.AlarmQueue;
            var debugTab = Field<TabPage>(queue, "debugTab");
            // The debug tab is not placed in any container (Parent is null) until the menu item
            // shows it.
            Assert.Null(debugTab.Parent);
            Field<ToolStripMenuItem>(queue, "showHideDebugMenuItem").PerformClick();
            Assert.NotNull(debugTab.Parent);
            // The zone report handler is called directly with an informational message.
            view.OnZoneReport(view, new MessageArgs(new CaldaVan.ISMessaging.InformationalMessage { Text = "Zone 3" }));
            TextBox output = debugTab.Controls.OfType<TextBox>().Single();
            Assert.True(PumpUntil(() => output.Text.Contains("Zone report: InformationalMessage") && output.Text.Contains("Zone 3")));

            // A handler's exception on the reading thread, which the client manager logs.
            view.Session.VersionInfo += (sender, e) => { throw new InvalidOperationException("Handler failed"); };
            view.Session.GetVersionInfo();
            Assert.True(PumpUntil(() => output.Text.Contains("Message VersionInfoMessage: System.InvalidOperationException: Handler failed")));
        }
    }
}
