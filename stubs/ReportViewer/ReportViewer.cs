// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given. It does not process
// the report definition; RefreshReport shows the report's title, its parameters and one grid per
// data source.

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A control that shows a local report: a toolbar with Refresh, a heading, and the rows of each
    /// data source in a grid.
    /// </summary>
    public class ReportViewer : UserControl
    {
        /// <summary>
        /// The highest a data source grid grows when the report has several data sources.
        /// </summary>
        private const int MaxGridHeight = 400;

        private ToolStrip toolStrip;
        private ToolStripButton refreshButton;
        private Label headingLabel;
        private Panel pagePanel;

        /// <summary>
        /// The layout asked for with SetDisplayMode; the stand-in has one layout only.
        /// </summary>
        private DisplayMode displayMode;

        /// <summary>
        /// Whether a report has been set and processed since the last Reset.
        /// </summary>
        private bool processed;

        /// <summary>
        /// Creates an empty viewer in local processing mode.
        /// </summary>
        public ReportViewer()
        {
            this.ProcessingMode = ProcessingMode.Local;
            this.ZoomMode = ZoomMode.Percent;
            this.displayMode = DisplayMode.Normal;
            this.LocalReport = new LocalReport();
            this.InitializeComponent();
        }

        /// <summary>
        /// Raised by the toolbar's Refresh button before the report is shown again; setting Cancel
        /// keeps the current display.
        /// </summary>
        public event CancelEventHandler ReportRefresh;

        /// <summary>
        /// Where the report is processed; the stand-in processes locally whatever is set.
        /// </summary>
        public ProcessingMode ProcessingMode { get; set; }

        /// <summary>
        /// How the report is zoomed; kept only.
        /// </summary>
        public ZoomMode ZoomMode { get; set; }

        /// <summary>
        /// Width of the document map pane; kept only, as the stand-in shows no document map.
        /// </summary>
        public int DocumentMapWidth { get; set; }

        /// <summary>
        /// The report shown by the viewer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LocalReport LocalReport { get; private set; }

        /// <summary>
        /// Sets the layout of the report; the stand-in keeps the value only.
        /// </summary>
        public void SetDisplayMode(DisplayMode mode)
        {
            this.displayMode = mode;
        }

        /// <summary>
        /// Drops the report, its parameters and data sources, and clears the display.
        /// </summary>
        public void Reset()
        {
            this.LocalReport = new LocalReport();
            this.processed = false;
            this.ClearPage();
            this.headingLabel.Text = string.Empty;
        }

        /// <summary>
        /// Shows the report: its title and parameters, then one grid per data source with its rows.
        /// </summary>
        public void RefreshReport()
        {
            this.processed = !string.IsNullOrEmpty(this.LocalReport.ReportPath);
            this.pagePanel.SuspendLayout();
            this.ClearPage();

            string heading = this.LocalReport.Title;
            if (this.LocalReport.Parameters.Count > 0)
                heading += Environment.NewLine + this.LocalReport.ParameterText;
            this.headingLabel.Text = heading;
            this.headingLabel.Height = Math.Max(40, this.headingLabel.GetPreferredSize(new Size(this.headingLabel.Width, 0)).Height);

            ReportDataSource[] dataSources = this.LocalReport.DataSources.ToArray();
            // Controls docked at the top stack with the last one added uppermost, so they are
            // added from the last data source to the first.
            for (int i = dataSources.Length - 1; i >= 0; i--)
            {
                DataGridView grid = new DataGridView();
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.ReadOnly = true;
                grid.RowHeadersVisible = false;
                grid.BackgroundColor = SystemColors.Window;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
                grid.DataSource = dataSources[i].Value;
                if (dataSources.Length == 1)
                {
                    grid.Dock = DockStyle.Fill;
                }
                else
                {
                    DataTable table = dataSources[i].Value as DataTable;
                    int rows = table == null ? 1 : Math.Max(1, table.Rows.Count);
                    grid.Dock = DockStyle.Top;
                    grid.Height = Math.Min(MaxGridHeight, grid.ColumnHeadersHeight + rows * grid.RowTemplate.Height + 3);
                }
                this.pagePanel.Controls.Add(grid);

                Label nameLabel = new Label();
                nameLabel.AutoSize = false;
                nameLabel.Dock = DockStyle.Top;
                nameLabel.Height = 22;
                nameLabel.TextAlign = ContentAlignment.BottomLeft;
                nameLabel.Font = new Font(this.Font, FontStyle.Bold);
                nameLabel.Text = dataSources[i].Name;
                this.pagePanel.Controls.Add(nameLabel);
            }
            this.pagePanel.ResumeLayout(true);
        }

        /// <summary>
        /// Removes and disposes the grids and labels of the shown report.
        /// </summary>
        private void ClearPage()
        {
            Control[] controls = this.pagePanel.Controls.Cast<Control>().ToArray();
            this.pagePanel.Controls.Clear();
            foreach (Control control in controls)
                control.Dispose();
        }

        /// <summary>
        /// Asks the owner through ReportRefresh, then shows the report again unless cancelled;
        /// before a report is set and processed there is nothing to refresh.
        /// </summary>
        private void OnRefreshClick(object sender, EventArgs e)
        {
            if (!this.processed)
                return;
            CancelEventArgs args = new CancelEventArgs();
            CancelEventHandler handler = this.ReportRefresh;
            if (handler != null)
                handler(this, args);
            if (!args.Cancel)
                this.RefreshReport();
        }

        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.refreshButton = new ToolStripButton();
            this.headingLabel = new Label();
            this.pagePanel = new Panel();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip
            //
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.Add(this.refreshButton);
            this.toolStrip.Name = "toolStrip";
            //
            // refreshButton
            //
            this.refreshButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Text = "Refresh";
            this.refreshButton.Click += new EventHandler(this.OnRefreshClick);
            //
            // headingLabel
            //
            this.headingLabel.AutoSize = false;
            this.headingLabel.Dock = DockStyle.Top;
            this.headingLabel.Height = 40;
            this.headingLabel.Name = "headingLabel";
            this.headingLabel.Padding = new Padding(4);
            //
            // pagePanel
            //
            this.pagePanel.AutoScroll = true;
            this.pagePanel.BackColor = SystemColors.Window;
            this.pagePanel.Dock = DockStyle.Fill;
            this.pagePanel.Name = "pagePanel";
            //
            // ReportViewer
            //
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.headingLabel);
            this.Controls.Add(this.toolStrip);
            this.Name = "ReportViewer";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
