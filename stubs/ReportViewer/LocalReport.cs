// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer), which no registry serves for
// net48: a plain viewer that shows the rows of the data sources it is given. The report definition
// is not processed; the report path, parameters and data sources are kept, and rendering draws
// the data sources' rows as plain tables.

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A report processed in the client: its definition path, parameters and data sources.
    /// </summary>
    public sealed class LocalReport
    {
        /// <summary>
        /// The parameters set so far, one per name.
        /// </summary>
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        /// <summary>
        /// Creates an empty report.
        /// </summary>
        public LocalReport()
        {
            this.DataSources = new ReportDataSourceCollection();
        }

        /// <summary>
        /// The path of the report definition (.rdl) file.
        /// </summary>
        public string ReportPath { get; set; }

        /// <summary>
        /// The data sources that fill the report's data sets.
        /// </summary>
        public ReportDataSourceCollection DataSources { get; private set; }

        /// <summary>
        /// The parameters set so far.
        /// </summary>
        internal IList<ReportParameter> Parameters
        {
            get { return this.parameters.AsReadOnly(); }
        }

        /// <summary>
        /// The report title: the definition's file name without extension.
        /// </summary>
        internal string Title
        {
            get { return string.IsNullOrEmpty(this.ReportPath) ? string.Empty : Path.GetFileNameWithoutExtension(this.ReportPath); }
        }

        /// <summary>
        /// The parameters as "name = value" text, separated by commas.
        /// </summary>
        internal string ParameterText
        {
            get
            {
                return string.Join(", ", this.parameters.Select(p => p.Name + " = " + string.Join("; ", p.Values.Cast<string>())));
            }
        }

        /// <summary>
        /// Sets the given parameters; a parameter set before under the same name is replaced.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                this.parameters.RemoveAll(p => p.Name == parameter.Name);
                this.parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Renders the report in format "Image": one EMF page per stream from createStream, drawing
        /// the title, the parameters and each data source's rows as a table. Where the platform
        /// cannot record EMF (Mono), no stream is asked for and a warning says so.
        /// </summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            if (format != "Image")
                throw new NotSupportedException("The report viewer stand-in renders only the \"Image\" format.");

            List<Warning> warningList = new List<Warning>();
            XElement info = string.IsNullOrEmpty(deviceInfo) ? new XElement("DeviceInfo") : XElement.Parse(deviceInfo);
            float pageWidth = LocalReport.ReadInches(info, "PageWidth", 8.5f);
            float pageHeight = LocalReport.ReadInches(info, "PageHeight", 11f);
            RectangleF content = RectangleF.FromLTRB(
                LocalReport.ReadInches(info, "MarginLeft", 0.25f) * 72f,
                LocalReport.ReadInches(info, "MarginTop", 0.25f) * 72f,
                (pageWidth - LocalReport.ReadInches(info, "MarginRight", 0.25f)) * 72f,
                (pageHeight - LocalReport.ReadInches(info, "MarginBottom", 0.25f)) * 72f);

            List<PrintLine> lines = this.BuildLines();
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular, GraphicsUnit.Point))
            using (Font boldFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold, GraphicsUnit.Point))
            using (Bitmap reference = new Bitmap(1, 1))
            using (Graphics referenceGraphics = Graphics.FromImage(reference))
            using (StringFormat cellFormat = new StringFormat(StringFormatFlags.NoWrap))
            {
                cellFormat.Trimming = StringTrimming.EllipsisCharacter;
                float lineHeight = font.GetHeight(72f) * 1.2f;
                int linesPerPage = Math.Max(1, (int)(content.Height / lineHeight));
                int pageCount = Math.Max(1, (lines.Count + linesPerPage - 1) / linesPerPage);
                for (int page = 0; page < pageCount; page++)
                {
                    MemoryStream buffer = new MemoryStream();
                    IntPtr hdc = referenceGraphics.GetHdc();
                    Metafile metafile;
                    try
                    {
                        metafile = new Metafile(buffer, hdc, new RectangleF(0, 0, pageWidth, pageHeight), MetafileFrameUnit.Inch, EmfType.EmfPlusDual);
                    }
                    finally
                    {
                        referenceGraphics.ReleaseHdc(hdc);
                    }

                    using (metafile)
                    using (Graphics graphics = Graphics.FromImage(metafile))
                    {
                        graphics.PageUnit = GraphicsUnit.Point;
                        graphics.FillRectangle(Brushes.White, 0, 0, pageWidth * 72f, pageHeight * 72f);
                        float y = content.Top;
                        foreach (PrintLine line in lines.Skip(page * linesPerPage).Take(linesPerPage))
                        {
                            float cellWidth = content.Width / Math.Max(1, line.Cells.Length);
                            for (int c = 0; c < line.Cells.Length; c++)
                            {
                                RectangleF cell = new RectangleF(content.Left + c * cellWidth, y, cellWidth - 2f, lineHeight);
                                graphics.DrawString(line.Cells[c], line.Bold ? boldFont : font, Brushes.Black, cell, cellFormat);
                            }
                            y += lineHeight;
                        }
                    }

                    if (buffer.Length == 0)
                    {
                        warningList.Add(new Warning("EMF pages cannot be recorded on this platform; nothing was rendered."));
                        break;
                    }
                    Stream stream = createStream(this.Title + "_" + page, "emf", null, "image/x-emf", true);
                    buffer.WriteTo(stream);
                }
            }
            warnings = warningList.ToArray();
        }

        /// <summary>
        /// The lines of the rendered report: title, parameters, then per data source its name, its
        /// column names and its rows.
        /// </summary>
        private List<PrintLine> BuildLines()
        {
            List<PrintLine> lines = new List<PrintLine>();
            lines.Add(new PrintLine(true, this.Title));
            if (this.parameters.Count > 0)
                lines.Add(new PrintLine(false, this.ParameterText));
            foreach (ReportDataSource dataSource in this.DataSources.ToArray())
            {
                lines.Add(new PrintLine(false, string.Empty));
                lines.Add(new PrintLine(true, dataSource.Name));
                DataTable table = dataSource.Value as DataTable;
                if (table == null)
                    continue;
                lines.Add(new PrintLine(true, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray()));
                foreach (DataRow row in table.Rows)
                    lines.Add(new PrintLine(false, row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.CurrentCulture)).ToArray()));
            }
            return lines;
        }

        /// <summary>
        /// Reads a length such as "8.5in", "2cm" or "20mm" from the device information, in inches.
        /// </summary>
        private static float ReadInches(XElement info, string name, float defaultInches)
        {
            XElement element = info.Element(name);
            if (element == null)
                return defaultInches;
            string text = element.Value.Trim().ToLowerInvariant();
            float perInch = 1f;
            if (text.EndsWith("in"))
                text = text.Substring(0, text.Length - 2);
            else if (text.EndsWith("cm"))
            {
                text = text.Substring(0, text.Length - 2);
                perInch = 2.54f;
            }
            else if (text.EndsWith("mm"))
            {
                text = text.Substring(0, text.Length - 2);
                perInch = 25.4f;
            }
            float value;
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return defaultInches;
            return value / perInch;
        }

        /// <summary>
        /// One line of a rendered page: its cells and whether it is drawn bold.
        /// </summary>
        private sealed class PrintLine
        {
            /// <summary>
            /// Creates a line.
            /// </summary>
            public PrintLine(bool bold, params string[] cells)
            {
                this.Bold = bold;
                this.Cells = cells;
            }

            /// <summary>
            /// Whether the line is a heading.
            /// </summary>
            public bool Bold { get; private set; }

            /// <summary>
            /// The cell texts, spread evenly across the page width.
            /// </summary>
            public string[] Cells { get; private set; }
        }
    }
}
