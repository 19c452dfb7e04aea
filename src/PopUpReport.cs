using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using Microsoft.Reporting.WinForms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A report shown in a window of its own.
    /// </summary>
    public class PopUpReport : Form
    {
        /// <summary>
        /// The report's data; the reports view routes the query replies to it.
        /// </summary>
        public ReportData ReportData { get; private set; }

        /// <summary>
        /// Constructor: loads the report into a viewer.
        /// </summary>
        public PopUpReport(SessionInfo session, ISReport report)
        {
            this.Text = report.Name;
            this.ClientSize = new System.Drawing.Size(800, 600);
            // The data replies are marshalled to this form, possibly before it is shown.
            this.CreateHandle();
            ReportViewer reportViewer = new ReportViewer();
            reportViewer.Dock = DockStyle.Fill;
            this.Controls.Add(reportViewer);
            this.ReportData = new ReportData(session, this, report, reportViewer, false);
            reportViewer.ReportRefresh += this.ReportData.OnReportRefresh;
            this.FormClosed += this.OnFormClosed;
        }

        /// <summary>
        /// The closed report gets no more query replies.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            DesktopClientForm.MainForm.ReportsView.Reports.Remove(this.ReportData);
        }
    }
}
