using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks for the rows of a database grid control, filtered; the answer is DBTableDataMessage with QueryID = the grid's ID in decimal.
    /// </summary>
    [Serializable]
    public class DBGridDataRequestMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public DBGridDataRequestMessage()
            : base(eMessageType.mtDBGridDataRequest)
        {
        }

        /// <summary>
        /// The grid control
        /// </summary>
        public uint GridID { get; set; }

        /// <summary>
        /// Field names of the conditions
        /// </summary>
        public List<string> FilterFields { get; set; }

        /// <summary>
        /// Values of the conditions
        /// </summary>
        public List<object> FilterValues { get; set; }

        /// <summary>
        /// Comparisons of the conditions (the Filter* commands)
        /// </summary>
        public List<DBGridMessage.CommandType> FilterCommands { get; set; }
    }
}
