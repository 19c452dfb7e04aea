/*
 * Drives the Reports view of the main window against the shared server fixture, and also checks
 * the RDL loading, query building and date moving of ISReportSettings and DataSetEntry on their
 * own. LogOn shows a new window, waits for the reports session and switches to the Reports view
 * through the private ViewChange. Its UI timer fills the logon dialog, confirms the report
 * parameter dialog, picks "Tags" in the Brineno report picker and closes message boxes. Tests
 * assert on the two results the timer leaves: the parameterDialogs count and the strings in
 * messages. Opening reports goes through the view's private tree and double-click handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using Microsoft.Reporting.WinForms;
using Xunit;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Reports view, the report notice of the stand-in, the Brineno report picker, and the
    /// RDL reading and query building rules.
    /// </summary>
    public class ReportsTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Instance non-public members, used by every reflection lookup here.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private readonly ServerFixture server;

        /// <summary>
        /// The texts of the message boxes closed by the dialog timer
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// How many parameter dialogs the timer confirmed
        /// </summary>
        private int parameterDialogs;

        /// <summary>
        /// The main window of the test, closed after it
        /// </summary>
        private DesktopClientForm form;

        public ReportsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Shows the main window, which logs on when first shown, and shows the Reports view; a
        /// timer fills the logon dialog, presses OK in the parameter dialog (not in the property
        /// pages that other classes' tests leave open), picks "Tags" in the Brineno report picker
        /// and closes message boxes (keeping their texts)
        /// </summary>
        private DesktopClientForm LogOn()
        {
            var form = this.form = new DesktopClientForm { ClientSettings = this.server.Settings() };
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    var logon = open as LogonForm;
                    if (logon != null && logon.Session == null)
                    {
                        FillLogon(logon);
                    }
                    else if ((open is PropertiesForm && ((PropertiesForm)open).EditObject is ReportParameters) || open is BrinenoReportsForm)
                    {
                        this.parameterDialogs += open is PropertiesForm ? 1 : 0;
                        // OK confirms the parameters; "Tags" chooses that report in the picker.
                        Find<Button>(open, open is PropertiesForm ? "OK" : "Tags").PerformClick();
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // Takes every non-public string field of the message box form, so the list
                        // also holds captions and other strings, and tests use Contains rather
                        // than checking positions.
                        this.messages.AddRange(open.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)));
                        // The box is closed without pressing any of its buttons.
                        open.Close();
                    }
                }
            };
            form.Disposed += (sender, e) => timer.Dispose();
            timer.Start();
            form.Show();
            // Waits only for the Reports view's session; the view itself is shown next.
            Assert.True(PumpUntil(() => form.ReportsView.Session != null));
            typeof(DesktopClientForm).GetMethod("ViewChange", Private).Invoke(form, new object[] { form.ReportsView });
            return form;
        }

        public void Dispose()
        {
            if (this.form != null)
            {
                // The client manager is released before the window.
                this.form.ClientManager.Dispose();
                this.form.Dispose();
            }
        }

        /// <summary>
        /// Double-clicks the report's node in the view's tree
        /// </summary>
        private static void DoubleClick(ISReportsView view, string name)
        {
            // The tree is a private field; only top-level nodes are searched, so a report must sit
            // at the root.
            var tree = (TreeView)typeof(ISReportsView).GetField("tree", Private).GetValue(view);
            Assert.True(PumpUntil(() => tree.Nodes.Cast<TreeNode>().Any(n => n.Text == name)));
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            // The handler is called with the tree as sender, as a real double click would send it.
            typeof(ISReportsView).GetMethod("OnDoubleClick", Private, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(view, new object[] { tree, EventArgs.Empty });
        }

        /// <summary>
        /// The values of a report viewer's data source rows
        /// </summary>
        private static IEnumerable<object> Values(ReportViewer viewer)
        {
            // Flattens every value of every row of every data source; each source's Value is cast
            // to DataTable.
            return viewer.LocalReport.DataSources.SelectMany(s => ((DataTable)s.Value).Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
        }

        /// <summary>
        /// Adds a row to history."Activity" with a status of its own
        /// </summary>
        private static string AddActivity(SessionInfo session)
        {
            // A GUID in the status makes this row the only one with that text on the shared
            // server.
            string status = "Reports " + Guid.NewGuid().ToString("N");
            bool added = false;
            // The flag stays true once any added row holds the status; the handler is never
            // removed.
            session.DBRowAdded += (sender, e) => added |= e.Values.Contains(status);
            session.DBAddRow(session.Project.MainDatabase.ID, "history", "Activity", new List<ColumnInfo> { new ColumnInfo("status", FieldType.String) }, new List<object> { status });
            Assert.True(PumpUntil(() => added));
            return status;
        }

        [Fact]
        public void ReportOpensWithItsParametersShowsTheRowsAndRefreshes()
        {
            DesktopClientForm form = this.LogOn();
            ISReportsView view = form.ReportsView;
            Func<ReportViewer, ToolStripButton> refresh = shown => (ToolStripButton)typeof(ReportViewer).GetField("refreshButton", Private).GetValue(shown);
            // Before a report is opened there is nothing to refresh.
            refresh(Field<ReportViewer>(view, "reportViewer")).PerformClick();
            string first = AddActivity(view.Session);

            DoubleClick(view, "Activity.rdl");
            ReportViewer viewer = view.ReportData.ReportViewer;
            Assert.True(PumpUntil(() => Values(viewer).Contains(first)));
            // Opening the report showed the parameter dialog once.
            Assert.Equal(1, this.parameterDialogs);

            string second = AddActivity(view.Session);
            refresh(viewer).PerformClick();
            Assert.True(PumpUntil(() => Values(viewer).Contains(second)));
            // Refreshing reuses the parameters and shows no new dialog.
            Assert.Equal(1, this.parameterDialogs);
        }

        [Fact]
        public void ClosedOrMissingReportIsRefused()
        {
            DesktopClientForm form = this.LogOn();
            ISReportsView view = form.ReportsView;
            SessionInfo session = view.Session;
            var activity = session.Project.Root_Reports.FindChild<ISReport>("Activity.rdl", false);
            // A user level that the operator does not hold.
            activity.UserLevel = new ISUserLevel { ID = uint.MaxValue, Name = "Closed" };
            DoubleClick(view, "Activity.rdl");
            Assert.Contains("Access Denied", this.messages);
            // A refused report leaves no report data behind.
            Assert.Null(view.ReportData);
            // The user level is cleared before the next step.
            activity.UserLevel = null;

            // A report node whose file the server does not keep.
            session.AddNode(session.Project.Root_Reports.ID, new ISReport { Name = "Missing.rdl" }, 0, 1);
            DoubleClick(view, "Missing.rdl");
            // The missing file is reported later, so the message is polled for.
            Assert.True(PumpUntil(() => this.messages.Contains("Could not find report file.")));
        }

        [Fact]
        public void ReportNoticeShowsAPopUpOrPrints()
        {
            DesktopClientForm form = this.LogOn();
            ISReportsView view = form.ReportsView;
            string status = AddActivity(view.Session);

            this.server.Type("report Activity");
            PopUpReport popup = null;
            // The assignment inside the lambda keeps the found pop-up: the one whose report
            // belongs to the view and whose viewer shows this test's status.
            Assert.True(PumpUntil(() => (popup = Application.OpenForms.OfType<PopUpReport>().FirstOrDefault(p => view.Reports.Contains(p.ReportData))) != null && Values(popup.ReportData.ReportViewer).Contains(status)));
            popup.Close();
            // Closing the pop-up takes its report out of the view's list.
            Assert.DoesNotContain(popup.ReportData, view.Reports);

            // Printing renders through LocalReport.Render, which records no page under Mono, and
            // drops the report from the list when done. The print job is taken from the list when
            // the notice has been handled, before its rows are read: it can come and go between
            // two looks at the list.
            ReportData printed = null;
            // Picks the print job from the list when the notice has been handled, before it is
            // rendered and dropped.
            view.Session.Report += (sender, e) =>
            {
                if (e.Print)
                    printed = view.Reports.FirstOrDefault(r => r.PrintReport);
            };
            this.server.Type("report Activity print");
            Assert.True(PumpUntil(() => printed != null));
            Assert.True(PumpUntil(() => !view.Reports.Contains(printed)));
            // The rendered job still holds its print streams after leaving the list.
            Assert.NotNull(printed.PrintStreams);
        }

        [Fact]
        public void BrinenoReportsButtonOpensThePickedReport()
        {
            DesktopClientForm form = this.LogOn();
            // The handler is called with a null sender; the timer then picks "Tags", which opens
            // as a pop-up titled with the file name.
            typeof(ISBrinenoView).GetMethod("OnReports", Private).Invoke(form.BrinenoView, new object[] { null, EventArgs.Empty });
            PopUpReport popup = Application.OpenForms.OfType<PopUpReport>().Single();
            Assert.Equal("Tags.rdl", popup.Text);
            Assert.True(PumpUntil(() => popup.ReportData.ReportViewer.LocalReport.DataSources.Count == 1));
            popup.Close();
        }

        [Fact]
        public void RdlGivesDataSetsQueriesAndParameters()
        {
            // Two data sets, Rows and Sites; the parameter Site defaults to North and takes its
            // valid values from Sites, and Other has no values at all.
            string rdl =
                "<Report xmlns='http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition'><DataSets>" +
                "<DataSet Name='Rows'><Query><QueryParameters><QueryParameter Name='@Site'><Value>=Parameters!Site.Value</Value></QueryParameter></QueryParameters>" +
                "<CommandText>SELECT * FROM t WHERE site = @Site</CommandText></Query></DataSet>" +
                "<DataSet Name='Sites'><Query><CommandText>SELECT name FROM sites</CommandText></Query></DataSet></DataSets>" +
                "<ReportParameters><ReportParameter Name='Site'><DefaultValue><Values><Value>North</Value></Values></DefaultValue><Prompt>Site</Prompt>" +
                "<ValidValues><DataSetReference><DataSetName>Sites</DataSetName></DataSetReference></ValidValues></ReportParameter>" +
                "<ReportParameter Name='Other' /></ReportParameters></Report>";
            List<DataSetEntry> dataSets;
            List<ReportSetting> parameters;
            Dictionary<ReportSetting, string> parameterDataSets;
            ISReportSettings.LoadReportParameters(new MemoryStream(Encoding.UTF8.GetBytes(rdl)), out dataSets, out parameters, out parameterDataSets);

            Assert.Equal(new[] { "Rows", "Sites" }, dataSets.Select(d => d.Name));
            // @Site is replaced by the default value of Site, in quotes.
            Assert.Equal("SELECT * FROM t WHERE site = 'North'", dataSets[0].BuildQueryString(parameters));
            // Each entry is Name:Prompt:Value; Other has no prompt, so its prompt equals its name
            // and its value is empty.
            Assert.Equal(new[] { "Site:Site:North", "Other:Other:" }, parameters.Select(p => p.Name + ":" + p.Prompt + ":" + p.Value));
            Assert.Equal("Sites", parameterDataSets.Single(p => p.Key.Name == "Site").Value);

            // A report with no data sets gives an empty list but null parameters.
            ISReportSettings.LoadReportParameters(new MemoryStream(Encoding.UTF8.GetBytes("<Report />")), out dataSets, out parameters, out parameterDataSets);
            Assert.Empty(dataSets);
            Assert.Null(parameters);
        }

        [Fact]
        public void QueryPutsInQuotedValuesLongerNamesFirst()
        {
            // @Start is a prefix of @Start_Date, so replacing shorter names first would break
            // @Start_Date; longer names go first.
            var entry = new DataSetEntry { CommandText = "WHERE a = @Start AND b = @Start_Date AND c = @Kind AND d = @None" };
            entry.QueryParameters["@Start"] = "=Parameters!Start.Value";
            entry.QueryParameters["@Start_Date"] = "=Parameters!Start_Date.Value";
            entry.QueryParameters["@Kind"] = "fixed";
            entry.QueryParameters["@None"] = "=Parameters!Missing.Value";
            var settings = new List<ReportSetting> { new ReportSetting { Name = "Start", Value = "O'Hara" }, new ReportSetting { Name = "Start_Date", Value = "2024-01-02" } };

            // A quote inside a value is doubled (O'Hara becomes 'O''Hara'), a fixed value is
            // quoted as it is, and a parameter with no setting becomes NULL.
            Assert.Equal("WHERE a = 'O''Hara' AND b = '2024-01-02' AND c = 'fixed' AND d = NULL", entry.BuildQueryString(settings));
        }

        [Fact]
        public void SavedDatesMoveToEndTodayKeepingTheirLength()
        {
            string start;
            string end;
            // The saved range is seven days long and ends ten days ago at 23:00.
            DateTime ended = DateTime.Today.AddDays(-10).AddHours(23);
            // Both ends move forward by ten days: the end becomes today at 23:00 and the start
            // seven days before it, at the same time of day.
            Assert.True(DataSetEntry.UpdateStartEndDate(ended.AddDays(-7).ToString("yyyy-MM-dd HH:mm:ss"), ended.ToString("yyyy-MM-dd HH:mm:ss"), out start, out end));
            Assert.Equal(DateTime.Today.AddDays(-7).AddHours(23).ToString("yyyy-MM-dd HH:mm:ss"), start);
            Assert.Equal(DateTime.Today.AddHours(23).ToString("yyyy-MM-dd HH:mm:ss"), end);

            // Returns false for a date-only pair that starts in 2000 and ends today, and for a
            // start that is not a date.
            Assert.False(DataSetEntry.UpdateStartEndDate("2000-01-01", DateTime.Today.ToString("yyyy-MM-dd"), out start, out end));
            Assert.False(DataSetEntry.UpdateStartEndDate("not a date", "2000-01-01", out start, out end));
        }
    }
}
