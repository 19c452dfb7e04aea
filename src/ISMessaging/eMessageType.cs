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

        /// <summary>Logon request</summary>
        mtLogon = 12,

        /// <summary>Logon reply</summary>
        mtLogonReply = 13,

        /// <summary>Changed node sent to the server</summary>
        mtChangeNode = 14,

        /// <summary>Node added at the server</summary>
        mtAddNode = 15,

        /// <summary>Node deleted at the server</summary>
        mtDeleteNode = 16,

        /// <summary>Node moved at the server</summary>
        mtMoveNode = 17,

        /// <summary>Tree change notice from the server</summary>
        mtNodeNotice = 18,

        /// <summary>Database table or view read</summary>
        mtDBLoadRequest = 19,

        /// <summary>Database SQL query</summary>
        mtDBSQLQuery = 20,

        /// <summary>Rows read from the database</summary>
        mtDBTableData = 21,

        /// <summary>Database row added, updated or deleted</summary>
        mtDBRow = 22,

        /// <summary>Database row change notice</summary>
        mtDBRowNotice = 23,

        /// <summary>Database transaction start or end</summary>
        mtDBTransaction = 24,

        /// <summary>Database transaction result</summary>
        mtDBTransactionResult = 25,

        /// <summary>Database error</summary>
        mtDBError = 26,

        /// <summary>Informational text for the operator</summary>
        mtInformational = 27,

        /// <summary>Version information request</summary>
        mtGetVersionInfo = 28,

        /// <summary>Offline licence update</summary>
        mtLicenseUpdate = 29,
    }
}
