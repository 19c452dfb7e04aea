namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The outcome of a card read.
    /// </summary>
    public enum CardReadType
    {
        /// <summary>Access granted.</summary>
        Allowed,

        /// <summary>Access granted to a card the system did not know yet.</summary>
        AllowedNewToSystem,

        /// <summary>Access denied.</summary>
        Denied,
    }
}
