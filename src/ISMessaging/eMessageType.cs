namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Identifies the kind of a message; stored as a short in MessageBase.Type.
    /// </summary>
    public enum eMessageType : short
    {
        /// <summary>A client introduces itself after connecting.</summary>
        mtConnect = 1,

        /// <summary>A client closes its connection.</summary>
        mtDisconnect = 2,

        /// <summary>A line of driver debug output.</summary>
        mtDriverOutput = 3,

        /// <summary>A query of a driver's state and its reply.</summary>
        mtDriverQuery = 4,

        /// <summary>An exception reported by a client.</summary>
        mtException = 5,

        /// <summary>The server's licence information.</summary>
        mtLicenseInfo = 6,

        /// <summary>The file versions of the server.</summary>
        mtVersionInfo = 7,

        /// <summary>A panel's request for command or status information.</summary>
        mtPanelSpecial = 8,

        /// <summary>A point changed state.</summary>
        mtStateSet = 9,

        /// <summary>A card was read at a reader.</summary>
        mtCardRead = 10,

        /// <summary>A command for a database grid on a screen.</summary>
        mtDBGrid = 11,
    }
}
