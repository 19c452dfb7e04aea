/*
 * Checks logon, a database row round trip and tree change notification against the server process
 * that the class fixture starts once for these tests. The logon tests drive the real logon dialog
 * the way a user would. The other tests log on through new client managers, subscribe to session
 * events, and wait at most 10 seconds on reset events that the handlers set. Each test disposes
 * the client managers it opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Logon, the database and tree changes against the server stand-in.
    /// </summary>
    public class ServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ServerTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Fills the logon dialog and presses OK, as the operator does
        /// </summary>
        private static void LogonWith(LogonForm form, string userName, string password)
        {
            form.Show();
            // The first two text boxes, in the order the form lists its controls, are taken as
            // user name and password.
            var boxes = form.Controls.OfType<TextBox>().ToList();
            boxes[0].Text = userName;
            boxes[1].Text = password;
            // The result is checked right after the click, so the logon attempt has to finish
            // inside it.
            form.AcceptButton.PerformClick();
        }

        [Fact]
        public void LogonFormLogsOnAndLoadsTheSession()
        {
            using (var form = new LogonForm(this.server.Settings()))
            {
                LogonWith(form, "operator", "caldavan");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(form.ClientManager.Connected);
                Assert.Equal("operator", form.Session.User.Name);
                Assert.Equal(Environment.MachineName, form.Session.Computer.Name);
                Assert.NotNull(form.Session.User.CurrentLogon(form.Session.Computer));
                Assert.NotNull(form.Session.IMLayout);
                Assert.Empty(form.Session.LicenseInfo.LicenseModules);
                form.ClientManager.Dispose();
            }
        }

        /// <summary>
        /// Both a wrong password and an empty user name must leave the dialog without OK and
        /// without a session, with an error text in its last label.
        /// </summary>
        [Theory]
        [InlineData("operator", "wrong")]
        [InlineData("", "caldavan")]
        public void LogonFormRefusesAWrongLogon(string userName, string password)
        {
            using (var form = new LogonForm(this.server.Settings()))
            {
                LogonWith(form, userName, password);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Null(form.Session);
                Assert.NotEqual(string.Empty, form.Controls.OfType<Label>().Last().Text);
            }
        }

        [Fact]
        public void DatabaseRowRoundTrip()
        {
            var session = this.server.Logon();
            var id = Guid.NewGuid();
            var added = new ManualResetEvent(false);
            DBTableArgs data = null;
            var read = new ManualResetEvent(false);
            // Handlers are attached before the requests so that an early reply is not missed. They
            // filter on table and query id because the session may report other changes too.
            session.DBRowAdded += (sender, e) => { if (e.Table == "AllVehicle") added.Set(); };
            session.DBTableData += (sender, e) => { if (e.QueryID == "Vehicle") { data = e; read.Set(); } };
            var columns = new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid), new ColumnInfo("make", FieldType.String) };
            session.DBAddRow(session.Project.MainDatabase.ID, "extra", "AllVehicle", columns, new List<object> { id, "Volvo" });
            Assert.True(added.WaitOne(10000));
            // Asks for the "make" column of the rows whose id matches the row just added, so
            // exactly one row with that value should come back.
            session.DBLoadRequest(session.Project.MainDatabase.ID, "Vehicle", "extra", "AllVehicle", new List<string> { "make" },
                new List<ColumnInfo> { columns[0] }, new List<object> { id });
            Assert.True(read.WaitOne(10000));
            Assert.Equal("Volvo", data.Rows.Single()[0]);
            session.ClientManager.Dispose();
        }

        [Fact]
        public void TreeChangeReachesASecondSession()
        {
            var first = this.server.Logon();
            var second = this.server.Logon();
            var changed = new ManualResetEvent(false);
            var layout = first.Project.Root_SystemLayout;
            // The second session only signals for a change to the layout node itself.
            second.NodeChanged += (sender, e) => { if (e.ObjectID == layout.ID) changed.Set(); };
            var clone = first.Project.Clone(layout, false);
            clone.Name = "Renamed Layout";
            // The first session saves a renamed copy, and the second session's own tree must then
            // show the new name. The rename stays on the shared server for the later tests in this
            // class.
            first.SaveChanges(clone);
            Assert.True(changed.WaitOne(10000));
            Assert.Equal("Renamed Layout", second.Project.Root_SystemLayout.Name);
            first.ClientManager.Dispose();
            second.ClientManager.Dispose();
        }
    }
}
