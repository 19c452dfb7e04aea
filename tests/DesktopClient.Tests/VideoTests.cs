/*
 * Tests of the desktop client's video features, run against a shared server fixture. Each test
 * calls LogOn, which shows the main window and starts a 50 ms timer. The timer fills the logon
 * dialog and closes message boxes, keeping their texts in messages for later assertions. Tests
 * switch views through the form's non-public ViewChange method and wait on conditions with
 * PumpUntil. Tests that take Camera 1 offline bring it back online in a finally block, because the
 * fixture's state outlives each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.WinForms.VideoView;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Video View and the video display, reached behind the licence check (the stand-in is
    /// unlicensed) by ViewChange(VideoView) after the main window's logon.
    /// </summary>
    public class VideoTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Looked up once for the class, since ViewChange is not public.
        /// </summary>
        private static readonly MethodInfo ViewChangeMethod = typeof(DesktopClientForm).GetMethod("ViewChange", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// As an xUnit class fixture, one instance is shared by every test in this class, while the
        /// test class itself is created anew for each test.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// The texts of the message boxes closed by the dialog timer
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// The main window of the test, closed by Dispose
        /// </summary>
        private DesktopClientForm form;

        public VideoTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Shows the main window which opens the logon dialog; a timer fills the logon
        /// dialog and closes message boxes (keeping their texts) for the whole test
        /// </summary>
        private DesktopClientForm LogOn()
        {
            var form = new DesktopClientForm { ClientSettings = this.server.Settings() };
            // A Windows Forms timer ticks on the UI thread, so it acts only while that thread
            // pumps messages, as during Show or PumpUntil.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The list is copied first because closing a window changes Application.OpenForms
                // during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    var logon = open as LogonForm;
                    // Only a visible dialog with no session yet is filled, so one that has already
                    // logged on is not filled again on later ticks.
                    if (logon != null && logon.Visible && logon.Session == null)
                    {
                        FillLogon(logon);
                    }
                    else if (open.GetType().Name.Contains("MessageBox") && open.Visible)
                    {
                        // Every private string field of the box is kept, so messages can hold more
                        // than the shown text, such as the caption; tests therefore check with
                        // Contains or Empty.
                        this.messages.AddRange(open.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                            .Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(open)));
                        open.Close();
                    }
                }
            };
            // The timer lives exactly as long as the window.
            form.Disposed += (sender, e) => timer.Dispose();
            timer.Start();
            // Showing the window opens the logon dialog.
            this.form = form;
            form.Show();
            // The client manager must exist once Show returns; texts gathered during logon are
            // then dropped so each test sees only its own boxes.
            Assert.NotNull(form.ClientManager);
            this.messages.Clear();
            return form;
        }

        private static void ViewChange(DesktopClientForm form, IClientView view)
        {
            // An exception thrown inside ViewChange reaches the caller wrapped in a
            // TargetInvocationException.
            ViewChangeMethod.Invoke(form, new object[] { view });
        }

        public void Dispose()
        {
            if (this.form != null)
            {
                // The client manager is disposed before the window; the window's disposal also
                // disposes the timer.
                this.form.ClientManager?.Dispose();
                this.form.Dispose();
            }
        }

        [Fact]
        public void VideoViewShowsTheChosenCameraAndReconnectsOnEnter()
        {
            DesktopClientForm form = this.LogOn();
            ViewChange(form, form.VideoView);
            VideoView grid = form.VideoView.VideoView;
            List<VideoControl> tiles = grid.Controls.OfType<VideoControl>().ToList();
            ISGenProtoCamera camera = form.VideoView.Session.Project.FindChild<ISGenProtoCamera>("Camera 1", true);
            // The grid has four tiles, and Camera 1 is the only camera offered.
            Assert.Equal(4, tiles.Count);
            Assert.Equal(new object[] { camera }, grid.AvailableCameras.ToArray());

            tiles[0].CameraInfo = camera;
            // Assigning a camera starts the stream; the test waits for the first frame before
            // checking the connection.
            Assert.True(PumpUntil(() => tiles[0].CurrentFrame != null));
            Assert.True(tiles[0].Connected);

            // Leaving the Video View disconnects the tile, and entering it again reconnects
            // without another camera assignment.
            ViewChange(form, form.LiveView);
            Assert.False(tiles[0].Connected);
            ViewChange(form, form.VideoView);
            Assert.True(tiles[0].Connected);
        }

        [Fact]
        public void AlarmsListTheCamerasPointsOrSayNoneFound()
        {
            DesktopClientForm form = this.LogOn();
            ViewChange(form, form.VideoView);
            SessionInfo session = form.VideoView.Session;
            ISGenProtoCamera camera = session.Project.FindChild<ISGenProtoCamera>("Camera 1", true);
            ISIOPoint motion = session.Project.FindChild<ISIOPoint>("Camera 1 Motion", true);
            ISIOPoint other = session.Project.FindChild<ISIOPoint>("Point 1", true);

            // One alarm of the camera's point and one of a point without a camera, as history.
            DateTime time = DateTime.Now.AddMinutes(-1);
            // Drops the fractional second, so 12:34:56.789 becomes 12:34:56.000 and the stored
            // time equals the DateTime values compared below.
            time = time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond));
            var columns = new List<ColumnInfo>
            {
                new ColumnInfo("time", FieldType.DateTime), new ColumnInfo("event_type_id", FieldType.Int16),
                new ColumnInfo("point_id", FieldType.Int32), new ColumnInfo("point_name", FieldType.String), new ColumnInfo("status", FieldType.String),
            };
            int added = 0;
            // Counted with Interlocked since the event may be raised off the test thread; only
            // rows of the Activity table count.
            session.DBRowAdded += (sender, e) => { if (e.Table == "Activity") Interlocked.Increment(ref added); };
            foreach (ISIOPoint point in new[] { motion, other })
            {
                // Values follow the column order above: time, event type 2, point id, point name
                // and status "Alarm".
                session.DBAddRow(session.Project.MainDatabase.ID, "history", "Activity", columns, new List<object> { time, (short)2, (int)point.ID, point.Name, "Alarm" });
            }

            Assert.True(PumpUntil(() => added == 2));

            VideoControl tile = form.VideoView.VideoView.Controls.OfType<VideoControl>().First();
            tile.CameraInfo = camera;
            // A two-second window around the event; only the motion point belongs to Camera 1, so
            // Single expects just its alarm.
            tile.RequestAlarms(time.AddSeconds(-1), time.AddSeconds(1));
            var alarm = tile.VideoAlarms.Single();
            Assert.Equal("Camera 1 Motion (Alarm)", alarm.Text);
            // The point's 10 s before and 20 s after the event.
            Assert.Equal(time.AddSeconds(-10), alarm.StartTime);
            Assert.Equal(time.AddSeconds(20), alarm.EndTime);
            // A search that finds alarms shows no message box.
            Assert.Empty(this.messages);

            // The same under a culture whose time separator is a dot (asked on another thread,
            // which the wait blocks).
            var dotted = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dotted.DateTimeFormat.TimeSeparator = ".";
            // Cleared so the check below proves that the second request filled the list again.
            tile.VideoAlarms = null;
            var asking = new Thread(() =>
            {
                // The changed culture applies only to this thread, leaving the test thread's
                // formatting as it was.
                Thread.CurrentThread.CurrentCulture = dotted;
                tile.RequestAlarms(time.AddSeconds(-1), time.AddSeconds(1));
            }) { IsBackground = true };
            asking.Start();
            Assert.True(PumpUntil(() => !asking.IsAlive));
            Assert.Equal("Camera 1 Motion (Alarm)", tile.VideoAlarms.Single().Text);

            // A day in 2001 holds no history rows, so the list is empty and a message box reports
            // it; the timer closes the box and keeps its text.
            tile.RequestAlarms(new DateTime(2001, 1, 1), new DateTime(2001, 1, 2));
            Assert.Empty(tile.VideoAlarms);
            Assert.Contains("No alarms found.", this.messages);
        }

        [Fact]
        public void ScreenListShowsTheVideoScreenWhoseDisplayPlaysItsCamera()
        {
            DesktopClientForm form = this.LogOn();
            SessionInfo session = form.LiveView.Session;
            ISGenProtoCamera camera = session.Project.FindChild<ISGenProtoCamera>("Camera 1", true);
            ScreenList list = form.LiveView.CustomControls.Values.OfType<ScreenList>().Single();
            // The project's screens are listed in this order, with the video screen at index 2.
            Assert.Equal(new[] { "Main Screen", "Database Screen", "Video Screen" }, list.List.Items.Cast<ISScreen>().Select(screen => screen.Name));

            // Enter on a screen of the list shows it.
            list.List.SelectedIndex = 2;
            // The list's private key handler is called directly with Enter, in place of a real key
            // press.
            typeof(ScreenList).GetMethod("OnListKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { list.List, new KeyEventArgs(Keys.Enter) });
            Func<VideoDisplay> display = () => form.LiveView.CustomControls.Values.OfType<VideoDisplay>().FirstOrDefault();
            // Waits until the live screen has switched, the video display exists and its single
            // video control has a frame.
            Assert.True(PumpUntil(() => session.LiveScreen.Name == "Video Screen" && display() != null && display().Controls.OfType<VideoControl>().Single().CurrentFrame != null));
            Assert.Same(camera, display().Camera);
            VideoControl video = display().Controls.OfType<VideoControl>().Single();
            try
            {
                // Commands typed to the server's console; taking the camera offline must end the
                // display's connection.
                this.server.Type("offline Camera 1");
                Assert.True(PumpUntil(() => !video.Connected));
            }
            finally
            {
                // Runs even after a failed assertion so later tests find the camera online; the
                // wait's result is not asserted here.
                this.server.Type("online Camera 1");
                PumpUntil(() => camera.Online);
            }
        }

        [Fact]
        public void VideoErrorReachesTheServer()
        {
            DesktopClientForm form = this.LogOn();
            ViewChange(form, form.VideoView);
            ISGenProtoCamera camera = form.VideoView.Session.Project.FindChild<ISGenProtoCamera>("Camera 1", true);
            VideoControl tile = form.VideoView.VideoView.Controls.OfType<VideoControl>().First();
            tile.CameraInfo = camera;
            try
            {
                this.server.Type("offline Camera 1");
                Func<bool> logged = () =>
                {
                    // Output is searched while holding a lock on it.
                    lock (this.server.Output)
                    {
                        // Null lines are skipped; the match needs both the exception marker and
                        // the offline message for Camera 1.
                        return this.server.Output.Any(line => line != null && line.Contains("exception from") && line.Contains("Video lost: camera Camera 1 went offline."));
                    }
                };
                // Passes only once the tile has disconnected and the server has logged the error.
                Assert.True(PumpUntil(() => !tile.Connected && logged()));
            }
            finally
            {
                this.server.Type("online Camera 1");
                PumpUntil(() => camera.Online);
                }
        }
    }
}
