using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A card was read at a reader.
    /// </summary>
    [Serializable]
    public class CardReadMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty card read message.
        /// </summary>
        public CardReadMessage()
            : base(eMessageType.mtCardRead)
        {
        }

        /// <summary>
        /// When the card was read (UTC).
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// The ID of the reader node.
        /// </summary>
        public uint ReaderID { get; set; }

        /// <summary>
        /// The card number.
        /// </summary>
        public uint CardNumber { get; set; }

        /// <summary>
        /// The site (facility) code.
        /// </summary>
        public uint SiteCode { get; set; }

        /// <summary>
        /// The card format.
        /// </summary>
        public int Format { get; set; }

        /// <summary>
        /// The outcome of the read.
        /// </summary>
        public CardReadType ReadType { get; set; }

        /// <summary>
        /// True when access was granted.
        /// </summary>
        public bool IsValidRead { get; set; }

        /// <summary>
        /// True when the card is not in the database.
        /// </summary>
        public bool NotInDatabase { get; set; }

        /// <summary>
        /// The ID of the token (card record), or Guid.Empty.
        /// </summary>
        public Guid TokenID { get; set; }

        /// <summary>
        /// The cardholder's name, or empty.
        /// </summary>
        public string CardholderName { get; set; }

        /// <summary>
        /// The status text shown in activity lists.
        /// </summary>
        public string StatusText { get; set; }

        /// <summary>
        /// The columns of the cardholder's record, or null when the card is not on record.
        /// </summary>
        public ColumnInfo[] CardColumns { get; set; }

        /// <summary>
        /// The values of the cardholder's record in the order of CardColumns, or null.
        /// </summary>
        public object[] CardData { get; set; }
    }
}
