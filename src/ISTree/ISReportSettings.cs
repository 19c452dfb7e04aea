using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A report with stored parameter values.
    /// </summary>
    [Serializable]
    public class ISReportSettings : ISReport
    {
        /// <summary>
        /// Creates report settings with no parameters.
        /// </summary>
        public ISReportSettings()
        {
            this.Parameters = new List<ReportSetting>();
        }

        /// <summary>
        /// The stored parameter values.
        /// </summary>
        public List<ReportSetting> Parameters { get; set; }

        /// <summary>
        /// Reads the data sets and parameters of a report definition (RDL): the data sets with
        /// their queries, the parameters, and for each parameter that takes its values from a
        /// data set, the name of that data set.
        /// </summary>
        /// <remarks>
        /// The parameters are null when the report has none. Elements are read in the
        /// definition's own namespace (any RDL version).
        /// </remarks>
        public static void LoadReportParameters(Stream rdl, out List<DataSetEntry> dataSets, out List<ReportSetting> parameters, out Dictionary<ReportSetting, string> parameterDataSets)
        {
            XElement report = XDocument.Load(rdl).Root;
            XNamespace ns = report.Name.Namespace;
            dataSets = new List<DataSetEntry>();
            foreach (XElement dataSet in report.Elements(ns + "DataSets").Elements(ns + "DataSet"))
            {
                IEnumerable<XElement> query = dataSet.Elements(ns + "Query");
                DataSetEntry entry = new DataSetEntry { Name = (string)dataSet.Attribute("Name"), CommandText = (string)query.Elements(ns + "CommandText").FirstOrDefault() };
                foreach (XElement queryParameter in query.Elements(ns + "QueryParameters").Elements(ns + "QueryParameter"))
                    entry.QueryParameters[(string)queryParameter.Attribute("Name")] = (string)queryParameter.Element(ns + "Value");
                dataSets.Add(entry);
            }

            parameters = null;
            parameterDataSets = new Dictionary<ReportSetting, string>();
            foreach (XElement parameter in report.Elements(ns + "ReportParameters").Elements(ns + "ReportParameter"))
            {
                string name = (string)parameter.Attribute("Name");
                ReportSetting setting = new ReportSetting
                {
                    Name = name,
                    Prompt = (string)parameter.Element(ns + "Prompt") ?? name,
                    Value = (string)parameter.Elements(ns + "DefaultValue").Elements(ns + "Values").Elements(ns + "Value").FirstOrDefault(),
                };
                if (parameters == null)
                    parameters = new List<ReportSetting>();
                parameters.Add(setting);

                // A parameter whose valid values come from a data set names it here.
                string dataSetName = (string)parameter.Elements(ns + "ValidValues").Elements(ns + "DataSetReference").Elements(ns + "DataSetName").FirstOrDefault();
                if (dataSetName != null)
                    parameterDataSets[setting] = dataSetName;
            }
        }
    }
}
