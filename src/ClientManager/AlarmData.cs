using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// One alarm in the alarm list
    /// </summary>
    [Serializable]
    public class AlarmData
    {
        /// <summary>
        /// Creates an empty alarm
        /// </summary>
        public AlarmData()
        {
            this.Description = string.Empty;
            this.Comments = string.Empty;
        }

        /// <summary>
        /// ID of the alarm
        /// </summary>
        public uint AlarmID { get; set; }

        /// <summary>
        /// ID of the point in alarm
        /// </summary>
        public uint PointID { get; set; }

        /// <summary>
        /// Text that describes the alarm
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Operator comments (empty when none, never null)
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// The card that caused the alarm, as "name (C:card S:site F:format)"; null or empty
        /// when no card was involved
        /// </summary>
        public string Card { get; set; }

        /// <summary>
        /// Whether a comment is required before the alarm can be handled
        /// </summary>
        public bool ReportRequired { get; set; }

        /// <summary>
        /// Whether the alarm must be acknowledged
        /// </summary>
        public bool AckRequired { get; set; }

        /// <summary>
        /// Whether the alarm is acknowledged
        /// </summary>
        public bool Acked { get; set; }

        /// <summary>
        /// Reads card number, site code and format from Card; a part that is missing reads as 0
        /// </summary>
        public void ParseCard(out long cardNumber, out long siteCode, out short format)
        {
            cardNumber = 0;
            siteCode = 0;
            format = 0;

            int start = string.IsNullOrEmpty(this.Card) ? -1 : this.Card.IndexOf(" (C:");
            if (start == -1)
                return;

            // For "Ann (C:42 S:7 F:26)" the fields are "C:42", "S:7" and "F:26".
            string[] fields = this.Card.Substring(start + 2).TrimEnd(')').Split(' ');
            foreach (string field in fields)
            {
                if (field.StartsWith("C:"))
                    long.TryParse(field.Substring(2), out cardNumber);
                else if (field.StartsWith("S:"))
                    long.TryParse(field.Substring(2), out siteCode);
                else if (field.StartsWith("F:"))
                    short.TryParse(field.Substring(2), out format);
            }
        }
    }
}
