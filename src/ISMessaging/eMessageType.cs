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

        /// <summary>Acknowledges an alarm with the operator's comments</summary>
        mtAckAlarm = 100,

        /// <summary>Clears an alarm with the operator's comments</summary>
        mtClearAlarm = 101,

        /// <summary>An alarm was raised or changed</summary>
        mtAlarmChange = 102,

        /// <summary>An alarm was acknowledged or cleared (by any client)</summary>
        mtAlarmStatus = 103,

        /// <summary>A mouse action on a live screen object</summary>
        mtObjectClicked = 104,

        /// <summary>A popup screen was closed at the client</summary>
        mtPopupClosed = 105,

        /// <summary>Asks a client to carry out an operator action (an alarm queue action)</summary>
        mtExecuteAction = 106,

        /// <summary>Asks a client to show another screen in its live view</summary>
        mtScreenChange = 107,

        /// <summary>Asks a client to show (or close) a popup screen or popup queue</summary>
        mtPopup = 108,

        /// <summary>Asks for the rows of a database grid control, filtered</summary>
        mtDBGridDataRequest = 109,

        /// <summary>Edit request</summary>
        mtEditRequest = 120,

        /// <summary>Edit request granted</summary>
        mtBeginEdit = 121,

        /// <summary>Add a panel</summary>
        mtAddRTU = 122,

        /// <summary>Add a driver</summary>
        mtAddDriver = 123,

        /// <summary>Add a comm method</summary>
        mtAddCommMethod = 124,

        /// <summary>Auto-create children</summary>
        mtAutoCreate = 125,

        /// <summary>Add a copy of a node</summary>
        mtAddCopy = 126,

        /// <summary>Add a file or folder</summary>
        mtAddFile = 127,

        /// <summary>Add a user</summary>
        mtAddUser = 128,

        /// <summary>Add a database column</summary>
        mtAddDBColumn = 129,

        /// <summary>Add a database table</summary>
        mtAddDBTable = 130,

        /// <summary>Delete a database column</summary>
        mtDeleteDBColumn = 131,

        /// <summary>Replace all user levels</summary>
        mtReplaceAllUserLevels = 132,

        /// <summary>Run a custom action</summary>
        mtCustomAction = 133,

        /// <summary>Set a property</summary>
        mtSetProperty = 134,

        /// <summary>Driver types that can be added</summary>
        mtDriverList = 135,

        /// <summary>Panel types that can be added</summary>
        mtRTUList = 136,

        /// <summary>Comm method types that can be added</summary>
        mtCommMethodList = 137,

        /// <summary>Reprogram a node's points</summary>
        mtReprogram = 138,

        /// <summary>Request for the content of a project file</summary>
        mtFileRequest = 150,

        /// <summary>Content of a project file</summary>
        mtFileData = 151,

        /// <summary>A report is to be shown or printed</summary>
        mtReport = 152,

        /// <summary>Download a part of the configuration to a panel</summary>
        mtDownload = 200,

        /// <summary>Download the cards assigned to an access set</summary>
        mtDownloadAssignedCards = 201,

        /// <summary>Download a card through a receiver driver</summary>
        mtDownloadCard = 190,
    }
}
