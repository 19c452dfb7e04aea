using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A data set of a report definition: its name and the query that fills it.
    /// </summary>
    public class DataSetEntry
    {
        /// <summary>
        /// Creates a data set with no query parameters.
        /// </summary>
        public DataSetEntry()
        {
            this.QueryParameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Name of the data set in the report.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The query text (SQL), with its query parameters named in it (for example @Start_Date).
        /// </summary>
        public string CommandText { get; set; }

        /// <summary>
        /// The query parameters by name, each with its value: a report parameter
        /// ("=Parameters!Name.Value") or a literal.
        /// </summary>
        public Dictionary<string, string> QueryParameters { get; private set; }

        /// <summary>
        /// Moves a saved start and end date by whole days so that the range ends today, keeping
        /// its length and times of day; true when they were changed (the end lay before today).
        /// </summary>
        public static bool UpdateStartEndDate(string start, string end, out string newStart, out string newEnd)
        {
            newStart = start;
            newEnd = end;
            DateTime startDate;
            DateTime endDate;
            if (!DateTime.TryParse(start, CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate) ||
                !DateTime.TryParse(end, CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate))
                return false;

            int days = (DateTime.Today - endDate.Date).Days;
            if (days <= 0)
                return false;
            newStart = startDate.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            newEnd = endDate.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// The data set's query with the values of the parameters put in as quoted SQL literals
        /// (NULL for a report parameter that is missing or has no value).
        /// </summary>
        public string BuildQueryString(List<ReportSetting> parameters)
        {
            string query = this.CommandText ?? string.Empty;
            // Longer names first, so that @Start is not put into @Start_Date.
            foreach (KeyValuePair<string, string> queryParameter in this.QueryParameters.OrderByDescending(p => p.Key.Length))
            {
                string value = queryParameter.Value;
                Match reference = Regex.Match(value ?? string.Empty, @"^=Parameters!(\w+)\.Value$", RegexOptions.IgnoreCase);
                if (reference.Success)
                {
                    ReportSetting setting = parameters == null ? null : parameters.Find(p => p.Name == reference.Groups[1].Value);
                    value = setting == null ? null : setting.Value;
                }

                string literal = value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
                query = Regex.Replace(query, Regex.Escape(queryParameter.Key) + @"(?!\w)", m => literal);
            }

            return query;
        }
    }
}
