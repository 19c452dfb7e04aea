namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Message type codes as short constants, so they can be compared with MessageBase.Type
    /// directly (for example as switch labels).
    /// </summary>
    public static class MessageType
    {
        /// <summary>A point changed state (StateSetMessage).</summary>
        public const short StateSet = (short)eMessageType.mtStateSet;

        /// <summary>A card was read at a reader (CardReadMessage).</summary>
        public const short CardRead = (short)eMessageType.mtCardRead;
    }
}
