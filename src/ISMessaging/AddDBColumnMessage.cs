using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to add a column to a database table and its field node.
    /// </summary>
    [Serializable]
    public class AddDBColumnMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public AddDBColumnMessage()
            : base(eMessageType.mtAddDBColumn)
        {
        }

        /// <summary>
        /// The table node
        /// </summary>
        public uint TableID { get; set; }

        /// <summary>
        /// The table's schema
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// The name shown for the column
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The column's name
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// The column's type
        /// </summary>
        public FieldType FieldType { get; set; }

        /// <summary>
        /// The length of a text column; 0 for no limit
        /// </summary>
        public int FieldSize { get; set; }

        /// <summary>
        /// The digits after the decimal point of a number column
        /// </summary>
        public int FieldPrecision { get; set; }

        /// <summary>
        /// The special use of the column; empty for none
        /// </summary>
        public string SpecialFieldType { get; set; }
    }
}
