namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// What part of a panel's configuration a download sends.
    /// </summary>
    public enum DownloadType
    {
        /// <summary>The access entries (access sets).</summary>
        AccessEntries,

        /// <summary>The time zones.</summary>
        DOWNLOAD_TIMEZONES,

        /// <summary>The holidays.</summary>
        DOWNLOAD_HOLIDAYS,
    }
}
