namespace CaldaVan.DesktopClient
{
    using CaldaVan.ClientManager;
    using CaldaVan.ISClientDialogs;
    using CaldaVan.ISMessaging;
    using CaldaVan.ISTree;
    using CaldaVan.PropertyPageEditor;
    using Microsoft.Reporting.WinForms;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Transfers report information and data from the ISReportsView to the ReportViewer.
    /// </summary>
    public class ReportData
    {
        /// <summary>
        /// For Updating the form from another thread.
        /// </summary>
        public delegate bool GetReportParametersDelegate();

        /// <summary>
        /// For Updating the form from another thread.
        /// </summary>
        public delegate void RefreshReportDelegate();

        /// <summary>
        /// Property of the report data
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public ISReport Report { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public ReportViewer ReportViewer { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public ISDatabase Database { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public Control Parent { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public bool PrintReport { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public List<Stream> PrintStreams { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// Property of the report data
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        /// List of data sets contained in the report.
        /// </summary>
        internal List<DataSetEntry> DataSets { get; set; }

        /// <summary>
        /// List of parameters.
        /// </summary>
        internal List<ReportSetting> Parameters { get; set; }

        /// <summary>
        /// The data sets per parameter.
        /// </summary>
        internal Dictionary<ReportSetting, string> ParameterDataSets { get; set; }

        /// <summary>
        /// Saved report parameters from the last time viewer has been closed.
        /// </summary>
        internal List<ReportParameter> SavedReportParameters { get; set; }

        /// <summary>
        /// Constructor that sets the controller.
        /// </summary>
        /// <param name="session">The session this report is being shown in.</param>
        /// <param name="parent">The parent control of the report.</param>
        /// <param name="report">The ISReport configuration information.</param>
        /// <param name="reportViewer">The report viewer to display the report in.</param>
        /// <param name="printReport">If true will print the report.</param>
        public ReportData(SessionInfo session, Control parent, ISReport report, ReportViewer reportViewer = null, bool printReport = false)
        {
            this.Session = session;
            this.Parent = parent;
            this.ID = Guid.NewGuid();
            this.Report = report;
            this.ReportViewer = reportViewer;
            this.Database = this.Session.Project.MainDatabase;
            this.PrintReport = printReport;

            string path = this.Session.FilePath(report);
            // When the report file cannot be found the constructor stops early, leaving DataSets
            // and Parameters unset.
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show(DesktopClientForm.MainForm, "Could not find report file.");
                return;
            }

            // Refresh the output.
            this.ReportViewer.Reset();
            this.ReportViewer.LocalReport.ReportPath = path;

            List<DataSetEntry> dataSets;
            List<ReportSetting> parameters;
            Dictionary<ReportSetting, string> parameterDataSets;
            ISReportSettings.LoadReportParameters(new MemoryStream(File.ReadAllBytes(path)), out dataSets, out parameters, out parameterDataSets);
            this.DataSets = dataSets;
            this.Parameters = parameters;
            this.ParameterDataSets = parameterDataSets;
            // Only ISReportSettings reports come with stored values; for any other report null
            // here means the dialog will ask for parameters.
            this.SavedReportParameters = null;
            if (this.Report is ISReportSettings)
            {
                this.SavedReportParameters = new List<ReportParameter>();
                foreach (ReportSetting reportSetting in ((ISReportSettings)report).Parameters)
                    this.SavedReportParameters.Add(new ReportParameter(reportSetting.Name, reportSetting.Value));
            }

            // Set data and parameters.
            this.OnReportRefresh(this, new System.ComponentModel.CancelEventArgs());
        }

        /// <summary>
        /// Called when table data has finished reading.
        /// </summary>
        /// <param name="dataSetName">The name of the dataset being read.</param>
        /// <param name="args">Table data from the server.</param>
        public void DBTableData(string dataSetName, DBTableArgs args)
        {
            // Get the matching data set.
            foreach (DataSetEntry dataSetEntry in this.DataSets)
            {
                // Only the first entry with a matching name gets a data source; a name with no
                // entry adds nothing, and the count check below is then not met by that call.
                if (dataSetEntry.Name == dataSetName)
                {
                    // Create the data table.
                    DataTable dataTable = new DataTable(dataSetName);
                    foreach (ColumnInfo columnInfo in args.Columns)
                        dataTable.Columns.Add(columnInfo.Name);
                    foreach (List<object> objects in args.Rows)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        // Values are placed by position, so each row must list its values in the
                        // same order and number as args.Columns.
                        dataRow.ItemArray = objects.ToArray();
                        dataTable.Rows.Add(dataRow);
                    }
                    ReportDataSource reportDataSource = new ReportDataSource(dataTable.TableName, dataTable);
                    reportDataSource.Name = dataSetName;
                    this.ReportViewer.LocalReport.DataSources.Add(reportDataSource);
                    break;
                }
            }

            // Get parameters if there are any. Only once the last dataset is specified. A print
            // job asks for none: it prints with the values as they stand.
            if (this.ReportViewer.LocalReport.DataSources.Count == this.DataSets.Count)
            {
                if (this.Parameters != null && !this.PrintReport)
                    if (this.SavedReportParameters == null)
                        this.Parent.BeginInvoke(new ReportData.GetReportParametersDelegate(GetReportParameters));
                    else
                        this.Parent.BeginInvoke(new ReportData.RefreshReportDelegate(RefreshReport));
                else
                    this.Parent.BeginInvoke(new ReportData.RefreshReportDelegate(RefreshReport));
            }
        }

        /// <summary>
        /// Updates the report parameters being passed into the report.
        /// </summary>
        /// <returns>The list of report parameters.</returns>
        public List<ReportParameter> UpdateReportParameters()
        {
            ReportParameter startDate = null;
            ReportParameter endDate = null;
            List<ReportParameter> list = new List<ReportParameter>();
            foreach (ReportParameter oldParameter in this.SavedReportParameters)
            {
                // Only the first value of each saved parameter is carried over.
                ReportParameter newParameter = new ReportParameter(oldParameter.Name, oldParameter.Values[0]);
                list.Add(newParameter);
                // Start_Date and End_Date are kept aside so they can be adjusted as a pair; the
                // other parameters are copied through unchanged.
                if (newParameter.Name == "Start_Date")
                    startDate = newParameter;
                else if (newParameter.Name == "End_Date")
                    endDate = newParameter;
            }

            // Check for special case of start and end dates.
            string newStartDate;
            string newEndDate;
            // Dates are moved only when both parameters exist and UpdateStartEndDate reports a
            // change; otherwise the saved values are passed as they were.
            if (startDate != null && endDate != null &&
                DataSetEntry.UpdateStartEndDate(startDate.Values[0], endDate.Values[0],
                    out newStartDate, out newEndDate))
            {
                startDate.Values[0] = newStartDate;
                endDate.Values[0] = newEndDate;
            }

            return list;
        }

        /// <summary>
        /// Gets any parameters needed.
        /// </summary>
        public bool GetReportParameters()
        {
            // When printing, no dialog is shown and the current parameter values are used as they
            // stand.
            if (this.PrintReport)
                return true;

            // Use saved parameters if they are there.
            if (this.SavedReportParameters != null)
            {
                // Saved parameters skip the dialog; their dates may be shifted by
                // UpdateStartEndDate before being applied.
                this.ReportViewer.LocalReport.SetParameters(this.UpdateReportParameters());

                // Refresh the report.
                this.RefreshReport();
                return true;
            }

            // Gather up the parameters.
            List<Parameter> parameters = new List<Parameter>();
            foreach (ReportSetting reportSetting in this.Parameters)
                parameters.Add(new Parameter(reportSetting.Name, reportSetting.Prompt, reportSetting.Value));
            ReportParameters reportParameters = new ReportParameters(parameters);
            PropertiesForm propertiesForm = new PropertiesForm(this.Session, reportParameters, DesktopClientForm.MainForm);
            if (propertiesForm.ShowDialog() == DialogResult.OK)
            {
                // Save and update data sets.
                this.SavedReportParameters = new List<ReportParameter>();
                foreach (Parameter parameter in reportParameters.Parameters)
                    this.SavedReportParameters.Add(new ReportParameter(parameter.Name, parameter.Value));
                this.ReportViewer.LocalReport.SetParameters(this.UpdateReportParameters());

                // The chosen values are written back to the report settings so the queries built
                // afterward in OnReportRefresh use them.
                foreach (ReportSetting reportSetting in this.Parameters)
                    foreach (Parameter parameter in parameters)
                        if (reportSetting.Name == parameter.Name)
                            reportSetting.Value = parameter.Value;

                // Refresh the report.
                this.RefreshReport();
                return true;
            }

            // A cancelled dialog leaves the saved parameters and settings untouched and makes
            // OnReportRefresh stop before any data is requested.
            return false;
        }

        /// <summary>
        /// Refreshes the report viewer output
        /// </summary>
        public void RefreshReport()
        {
            if (this.ReportViewer != null)
            {
                if (!this.PrintReport)
                {
                    this.ReportViewer.SetDisplayMode(DisplayMode.PrintLayout);
                    this.ReportViewer.ZoomMode = ZoomMode.PageWidth;
                    this.ReportViewer.RefreshReport();
                }
                else
                {
                    this.Export(this.ReportViewer.LocalReport);
                    this.Print();
                    // After a print job the entry is dropped from the open reports list, as
                    // nothing is displayed for it.
                    DesktopClientForm.MainForm.ReportsView.Reports.Remove(this);
                }
            }
        }

        /// <summary>
        /// Called when the report is to be refreshed.
        /// </summary>
        internal void OnReportRefresh(object sender, CancelEventArgs e)
        {
            // Remove any old data sources.
            this.ReportViewer.LocalReport.DataSources.Clear();

            // Continue if there are no parameters or user said OK.
            if (this.Parameters != null && this.Parameters.Count > 0)
                if (!this.GetReportParameters())
                {
                    this.Cancelled = true;
                    return;
                }

            // Request data.
            foreach (DataSetEntry dataSetEntry in this.DataSets)
            {
                string query = dataSetEntry.BuildQueryString(this.Parameters);
                // The request tag joins the data set name and this instance's ID, so replies can
                // be routed back to the right report and data set.
                this.Session.DBSQLQuery(this.Database.ID, "Reports:" + dataSetEntry.Name + ':' + this.ID, query);
            }
        }

        /// <summary>
        /// Create a stream for the print job.
        /// </summary>
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            Stream stream = new MemoryStream();
            this.PrintStreams.Add(stream);
            return stream;
        }

        /// <summary>
        /// Export the report to the output streams.
        /// </summary>
        private void Export(LocalReport report)
        {
            // Renders to EMF on a US Letter page (8.5 x 11 in) with 0.25 in margins, so each page
            // becomes one metafile that PrintPage can draw straight onto the printer graphics.
            string deviceInfo =
              @"<DeviceInfo>
                <OutputFormat>EMF</OutputFormat>
                <PageWidth>8.5in</PageWidth>
                <PageHeight>11in</PageHeight>
                <MarginTop>0.25in</MarginTop>
                <MarginLeft>0.25in</MarginLeft>
                <MarginRight>0.25in</MarginRight>
                <MarginBottom>0.25in</MarginBottom>
            </DeviceInfo>";

            // A new list is made on every export so pages from an earlier render are never printed
            // again.
            this.PrintStreams = new List<Stream>();
            Warning[] warnings;
            // Render calls CreateStream once per page, so PrintStreams ends up holding one stream
            // per rendered page in page order.
            report.Render("Image", deviceInfo, CreateStream, out warnings);
            // The streams are read back from the start when printing, so each must be rewound
            // after rendering has written to it.
            foreach (Stream stream in this.PrintStreams)
                stream.Position = 0;
        }

        /// <summary>
        /// Print a page from one of the streams.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            Metafile pageImage = new Metafile(this.PrintStreams[this.CurrentPageIndex]);

            // Adjust rectangular area with printer margins.
            Rectangle adjustedRect = new Rectangle(
                ev.PageBounds.Left - (int)ev.PageSettings.HardMarginX,
                ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY,
                ev.PageBounds.Width,
                ev.PageBounds.Height);

            // Draw a white background for the report
            ev.Graphics.FillRectangle(Brushes.White, adjustedRect);

            // Draw the report content
            ev.Graphics.DrawImage(pageImage, adjustedRect);
            pageImage.Dispose();

            // Prepare for the next page. Make sure we haven't hit the end.
            this.CurrentPageIndex++;
            // Printing continues until every rendered page stream has been drawn once.
            ev.HasMorePages = this.CurrentPageIndex < this.PrintStreams.Count;
        }

        /// <summary>
        /// Print the report using streams.
        /// </summary>
        private void Print()
        {
            if (this.PrintStreams != null && this.PrintStreams.Count > 0)
            {
                PrintDocument printDoc = new PrintDocument();
                // With no usable printer the job is skipped silently.
                if (!printDoc.PrinterSettings.IsValid)
                    return;

                printDoc.PrintPage += new PrintPageEventHandler(this.PrintPage);
                // The page index is reset so a second Print starts from the first page.
                this.CurrentPageIndex = 0;
                printDoc.Print();
            }
        }
    }
}
