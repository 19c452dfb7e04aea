namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The kind of client that sends a ConnectMessage (sent as a byte).
    /// </summary>
    public enum eClientType : byte
    {
        /// <summary>The desktop client program.</summary>
        ctDesktopClient = 1,

        /// <summary>A driver message monitor (MessagesForm).</summary>
        ctMessages = 2,
    }
}
