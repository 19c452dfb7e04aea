using System;
using CaldaVan.ISMessaging;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A card was read at a reader, with the cardholder's record when one was found
    /// </summary>
    public class CardActivityArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a card read
        /// </summary>
        public CardActivityArgs(CardReadMessage cardRead, ColumnInfo[] cardColumns, object cardData)
        {
            this.CardRead = cardRead;
            this.CardColumns = cardColumns;
            this.CardData = cardData;
        }

        /// <summary>
        /// The card read
        /// </summary>
        public CardReadMessage CardRead { get; set; }

        /// <summary>
        /// Columns of the cardholder's record (null when none)
        /// </summary>
        public ColumnInfo[] CardColumns { get; set; }

        /// <summary>
        /// Values of the cardholder's record, an object[] in the order of CardColumns
        /// </summary>
        public object CardData { get; set; }
    }
}
