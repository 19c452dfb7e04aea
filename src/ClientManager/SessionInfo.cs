using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A logged-on session: the local copy of the project, the server's notices as events and
    /// the requests to the server
    /// </summary>
    public class SessionInfo
    {
        /// <summary>
        /// Creates an empty session on a client manager
        /// </summary>
        public SessionInfo(ISClientManager clientManager)
        {
            this.ClientManager = clientManager;
            this.AlarmList = new ObservableCollection<AlarmData>();
            this.files = new ProjectFiles(this);
        }

        /// <summary>
        /// The session's local copies of project files
        /// </summary>
        private readonly ProjectFiles files;

        /// <summary>
        /// Which nodes are high; the screen objects' states follow them
        /// </summary>
        private PointStates pointStates = new PointStates(null);

        /// <summary>
        /// Creates the session that a successful logon reply describes
        /// </summary>
        public SessionInfo(ISClientManager clientManager, LogonReplyMessage reply)
            : this(clientManager)
        {
            this.SessionID = reply.SessionID;
            this.Project = reply.Project;
            this.User = this.Project.FindNode<ISUser>(reply.UserID);
            this.Computer = this.Project.FindNode<ISComputer>(reply.ComputerID);
            this.LicenseInfo = reply.LicenseInfo;
            this.ProductInfo = ProductInfo.Current;
            var logon = this.User.CurrentLogon(this.Computer) ?? this.User.DefaultLogon;
            this.IMLayout = logon?.IMLayout;
            this.DesignScreen = CaldaVan.DesktopClient.ISLiveView.FindLiveScreen(this);
            this.pointStates = new PointStates(reply.HighNodes);
            if (reply.Alarms != null)
            {
                foreach (AlarmData alarm in reply.Alarms)
                {
                    this.AlarmList.Add(alarm);
                }
            }
        }

        /// <summary>
        /// Raised when the server asks for a node to be redrawn or reloaded
        /// </summary>
        public event EventHandler<RefreshArgs> Refresh;

        /// <summary>
        /// Raised after a node was added to the project
        /// </summary>
        public event EventHandler<RefreshArgs> NodeAdded;

        /// <summary>
        /// Raised after a node of the project changed
        /// </summary>
        public event EventHandler<RefreshArgs> NodeChanged;

        /// <summary>
        /// Raised before a node is removed from the project
        /// </summary>
        public event EventHandler<RefreshArgs> NodeDeleting;

        /// <summary>
        /// Raised after a node was removed from the project
        /// </summary>
        public event EventHandler<RefreshArgs> NodeDeleted;

        /// <summary>
        /// Raised after a node moved to another parent
        /// </summary>
        public event EventHandler<NodeMovedArgs> NodeMoved;

        /// <summary>
        /// Raised when the server grants an edit request
        /// </summary>
        public event EventHandler<RefreshArgs> BeginEdit;

        /// <summary>
        /// Raised when another screen is to be shown
        /// </summary>
        public event EventHandler<ScreenChangeArgs> ScreenChange;

        /// <summary>
        /// Raised when the state of a node changed
        /// </summary>
        public event EventHandler<StateChangeArgs> StateChange;

        /// <summary>
        /// Raised when the user's access changed
        /// </summary>
        public event EventHandler UserMaskChanged;

        /// <summary>
        /// Raised with the panel types that can be added
        /// </summary>
        public event EventHandler<RTUListArgs> RTUList;

        /// <summary>
        /// Raised with the driver types that can be added
        /// </summary>
        public event EventHandler<DriverListArgs> DriverList;

        /// <summary>
        /// Raised with the comm method types that can be added
        /// </summary>
        public event EventHandler<CommMethodListArgs> CommMethodList;

        /// <summary>
        /// Raised with a panel's special message
        /// </summary>
        public event EventHandler<MessageArgs> PanelSpecialMessage;

        /// <summary>
        /// Raised with each activity message (card reads, state changes)
        /// </summary>
        public event EventHandler<MessageArgs> Activity;

        /// <summary>
        /// Raised with each card read and the cardholder's record
        /// </summary>
        public event EventHandler<CardActivityArgs> CardActivity;

        /// <summary>
        /// Raised when an alarm was added or changed
        /// </summary>
        public event EventHandler<AlarmArgs> AlarmChange;

        /// <summary>
        /// Raised when an alarm was acknowledged or cleared
        /// </summary>
        public event EventHandler<AlarmStatusArgs> AlarmStatus;

        /// <summary>
        /// Raised when the server asks for an operator action
        /// </summary>
        public event EventHandler<ExecuteActionArgs> ExecuteAction;

        /// <summary>
        /// Raised when a sound is to be played
        /// </summary>
        public event EventHandler<SoundArgs> PlaySound;

        /// <summary>
        /// Raised when a popup screen is to be shown
        /// </summary>
        public event EventHandler<PopupArgs> Popup;

        /// <summary>
        /// Raised when a popup queue is to be shown
        /// </summary>
        public event EventHandler<PopupArgs> PopupQueue;

        /// <summary>
        /// Raised with a zone report
        /// </summary>
        public event EventHandler<MessageArgs> ZoneReport;

        /// <summary>
        /// Raised when the server asks the operator to authenticate
        /// </summary>
        public event EventHandler<MessageArgs> Authenticate;

        /// <summary>
        /// Raised with a temporary pulse notice
        /// </summary>
        public event EventHandler<MessageArgs> TempPulse;

        /// <summary>
        /// Raised when a report is to be shown or printed
        /// </summary>
        public event EventHandler<ReportArgs> Report;

        /// <summary>
        /// Raised with the rows of a database query
        /// </summary>
        public event EventHandler<DBTableArgs> DBTableData;

        /// <summary>
        /// Raised after a database row was added
        /// </summary>
        public event EventHandler<DBRowArgs> DBRowAdded;

        /// <summary>
        /// Raised after a database row was updated
        /// </summary>
        public event EventHandler<DBRowArgs> DBRowUpdated;

        /// <summary>
        /// Raised after a database row was deleted
        /// </summary>
        public event EventHandler<DBRowArgs> DBRowDeleted;

        /// <summary>
        /// Raised when a database transaction finished
        /// </summary>
        public event EventHandler<DBTransactionResultArgs> DBTransactionResult;

        /// <summary>
        /// Raised when a database request failed
        /// </summary>
        public event EventHandler<DBErrorArgs> DBError;

        /// <summary>
        /// Raised with an informational message for the operator
        /// </summary>
        public event EventHandler<ClientInformationalArgs> ClientInformational;

        /// <summary>
        /// Raised with the server's version information
        /// </summary>
        public event EventHandler<MessageArgs> VersionInfo;

        /// <summary>
        /// Raised after LicenseInfo changed
        /// </summary>
        public event EventHandler LicenseUpdated;

        /// <summary>
        /// Raised with the answer to DriverQuery
        /// </summary>
        public event EventHandler<MessageArgs> DriverQueryResponse;

        /// <summary>
        /// Raised with a record command (DBGridMessage) for a database grid control
        /// </summary>
        public event EventHandler<MessageArgs> DBGrid;

        /// <summary>
        /// The connection that this session uses
        /// </summary>
        public ISClientManager ClientManager { get; set; }

        /// <summary>
        /// ID of this session
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The logged-on user
        /// </summary>
        public ISUser User { get; set; }

        /// <summary>
        /// This workstation
        /// </summary>
        public ISComputer Computer { get; set; }

        /// <summary>
        /// The local copy of the project
        /// </summary>
        public ISProject Project { get; set; }

        /// <summary>
        /// The alarm queue layout of this logon
        /// </summary>
        public ISIMLayout IMLayout { get; set; }

        /// <summary>
        /// The server's licence information
        /// </summary>
        public LicenseInfoMessage LicenseInfo { get; set; }

        /// <summary>
        /// The server's product information
        /// </summary>
        public ProductInfo ProductInfo { get; set; }

        /// <summary>
        /// The alarms in the queue
        /// </summary>
        public ObservableCollection<AlarmData> AlarmList { get; set; }

        /// <summary>
        /// The screen shown in the design view
        /// </summary>
        public ISScreen DesignScreen { get; set; }

        /// <summary>
        /// The screen shown in the live view
        /// </summary>
        public ISScreen LiveScreen { get; set; }

        /// <summary>
        /// Whether the user may see and use a node; null (no restriction) is allowed
        /// </summary>
        public bool HasAccess(ISObject obj)
        {
            // A user level itself, or a node with a UserLevel property that names one, is open
            // only to a user who holds that level; anything else is open to every user.
            System.Reflection.PropertyInfo property = obj == null ? null : obj.GetType().GetProperty("UserLevel", typeof(ISUserLevel));
            ISUserLevel level = obj as ISUserLevel ?? (property == null ? null : (ISUserLevel)property.GetValue(obj, null));
            return level == null || (this.User != null && this.User.UserLevels.Contains(level.ID));
        }

        /// <summary>
        /// Raises Popup, as a popup request from the server does
        /// </summary>
        public void OnPopup(object sender, PopupArgs args)
        {
            this.Popup?.Invoke(sender, args);
        }

        /// <summary>
        /// Sends the changes of a node (null: all pending design changes) to the server
        /// </summary>
        public void SaveChanges(ISObject obj)
        {
            this.Send(new ChangeNodeMessage { Node = obj });
        }

        /// <summary>
        /// Asks the server for leave to edit a node; the answer is BeginEdit
        /// </summary>
        public void EditRequest(ISObject obj)
        {
            if (obj != null)
            {
                this.Send(new EditRequestMessage { NodeID = obj.ID });
            }
        }

        /// <summary>
        /// Asks the server to add quantity nodes under a parent, copied from template when given; linkID names a driver for new panels
        /// </summary>
        public void AddNode(uint parentID, ISObject template, uint linkID, int quantity)
        {
            this.Send(new AddNodeMessage { ParentID = parentID, Template = template, LinkID = linkID, Quantity = quantity });
        }

        /// <summary>
        /// Asks the server to add a panel of the given type under a parent
        /// </summary>
        public void AddRTU(uint parentID, string className, string vendor, string deviceName, uint driverID)
        {
            this.Send(new AddRTUMessage { ParentID = parentID, ClassName = className, Vendor = vendor, DeviceName = deviceName, DriverID = driverID });
        }

        /// <summary>
        /// Asks the server to add a driver of the given type under a parent
        /// </summary>
        public void AddDriver(uint parentID, string driverType)
        {
            this.Send(new AddDriverMessage { ParentID = parentID, DriverType = driverType });
        }

        /// <summary>
        /// Asks the server to add a comm method of the given type under a driver
        /// </summary>
        public void AddCommMethod(uint parentID, string commMethodType)
        {
            this.Send(new AddCommMethodMessage { ParentID = parentID, CommMethodType = commMethodType });
        }

        /// <summary>
        /// Asks the server to create the children that a source node implies under a target
        /// </summary>
        public void AutoCreate(uint targetID, uint sourceID)
        {
            this.Send(new AutoCreateMessage { TargetID = targetID, SourceID = sourceID });
        }

        /// <summary>
        /// Asks the server to add a copy of source under newParent
        /// </summary>
        public void AddCopy(ISObject newParent, ISObject source)
        {
            if (newParent != null && source != null)
            {
                this.Send(new AddCopyMessage { NewParentID = newParent.ID, SourceID = source.ID });
            }
        }

        /// <summary>
        /// Asks the server to move node under newParent
        /// </summary>
        public void ReparentNode(ISObject newParent, ISObject node)
        {
            this.Send(new MoveNodeMessage { NodeID = node.ID, NewParentID = newParent.ID });
        }

        /// <summary>
        /// Asks the server to add a file (content null: a folder) under a parent
        /// </summary>
        public void AddFile(uint parentID, string name, MemoryStream content)
        {
            this.Send(new AddFileMessage { ParentID = parentID, Name = name, Content = content == null ? null : content.ToArray() });
        }

        /// <summary>
        /// Asks the server to add a user copied from a template
        /// </summary>
        public void AddUser(ISUser userTemplate)
        {
            if (userTemplate != null)
            {
                this.Send(new AddUserMessage { TemplateID = userTemplate.ID });
            }
        }

        /// <summary>
        /// Asks the server to add a column to a database table
        /// </summary>
        public void AddDBColumn(ISDBTable table, string schema, string displayName, string fieldName, FieldType fieldType, int fieldSize, int fieldPrecision, string specialFieldType)
        {
            this.Send(new AddDBColumnMessage
            {
                TableID = table.ID,
                Schema = schema,
                DisplayName = displayName,
                FieldName = fieldName,
                FieldType = fieldType,
                FieldSize = fieldSize,
                FieldPrecision = fieldPrecision,
                SpecialFieldType = specialFieldType,
            });
        }

        /// <summary>
        /// Asks the server to add a database table
        /// </summary>
        public void AddDBTable(ISDatabase database, ISObject target, string schema, string displayName, string tableName)
        {
            this.Send(new AddDBTableMessage { DatabaseID = database.ID, TargetID = target.ID, Schema = schema, DisplayName = displayName, TableName = tableName });
        }

        /// <summary>
        /// Asks the server to remove a column from a database table
        /// </summary>
        public void DeleteDBColumn(ISDBTable table, string schema, ISDBField field)
        {
            this.Send(new DeleteDBColumnMessage { TableID = table.ID, Schema = schema, FieldID = field.ID });
        }

        /// <summary>
        /// Asks the server to delete a node
        /// </summary>
        public void DeleteNode(uint id)
        {
            this.Send(new DeleteNodeMessage { NodeID = id });
        }

        /// <summary>
        /// Asks the server to give every node under root the user level newUserLevel
        /// </summary>
        public void ReplaceAllUserLevels(ISObject root, ISUserLevel newUserLevel)
        {
            this.Send(new ReplaceAllUserLevelsMessage { RootID = root.ID, UserLevelID = newUserLevel == null ? 0 : newUserLevel.ID });
        }

        /// <summary>
        /// Reads new names for the nodes under target from a rename file
        /// </summary>
        public Dictionary<uint, string> RenameFromFile(ISObject target, string fileName, out string errorMessage)
        {
            return RenameFile.Read(target, fileName, out errorMessage);
        }

        /// <summary>
        /// Writes a rename file for the nodes under target
        /// </summary>
        public void CreateRenameTemplate(ISObject target, string fileName)
        {
            RenameFile.Write(target, fileName);
        }

        /// <summary>
        /// Asks the server to run a node's custom action
        /// </summary>
        public void CustomAction(ISObject target, string actionName)
        {
            this.Send(new CustomActionMessage { NodeID = target.ID, ActionName = actionName });
        }

        /// <summary>
        /// Asks the server to set a property of a node
        /// </summary>
        public void SetProperty(ISObject target, string propertyName, object value)
        {
            this.Send(new SetPropertyMessage { NodeID = target.ID, PropertyName = propertyName, Value = value });
        }

        /// <summary>
        /// Returns the content of a project file (null when it cannot be had)
        /// </summary>
        public MemoryStream LoadFile(ISObject file)
        {
            string path = this.FilePath(file);
            return path == null ? null : new MemoryStream(File.ReadAllBytes(path));
        }

        /// <summary>
        /// Returns the local path of a project file (null when it cannot be resolved)
        /// </summary>
        public string FilePath(ISObject file)
        {
            return this.files.GetPath(file);
        }

        /// <summary>
        /// Asks the server to download data to a panel
        /// </summary>
        public void Download(ISRTU rtu, DownloadType downloadType)
        {
            this.Send(new DownloadMessage { RTUID = rtu.ID, DownloadType = downloadType });
        }

        /// <summary>
        /// Asks the server to download the cards of an access set
        /// </summary>
        public void DownloadAssignedCards(Guid accessSetID)
        {
            this.Send(new DownloadAssignedCardsMessage { AccessSetID = accessSetID });
        }

        /// <summary>
        /// Asks the server to download a card through a receiver
        /// </summary>
        public void DownloadCard(Guid personnelID, Guid tokenID, uint receiverDriverID)
        {
            this.Send(new DownloadCardMessage { PersonnelID = personnelID, TokenID = tokenID, ReceiverDriverID = receiverDriverID });
        }

        /// <summary>
        /// Asks the server for the rows of a database grid control; the answer is DBTableData
        /// </summary>
        public void RequestDBGridData(ISDBGridControl control, List<FilterBy> filters)
        {
            var request = new DBGridDataRequestMessage
            {
                GridID = control.ID,
                FilterFields = new List<string>(),
                FilterValues = new List<object>(),
                FilterCommands = new List<DBGridMessage.CommandType>(),
            };
            if (filters != null)
            {
                foreach (FilterBy filter in filters)
                {
                    if (filter != null && filter.Field != null)
                    {
                        // A value node (a grid command's target) gives its name as the value.
                        ISObject node = filter.Value as ISObject;
                        request.FilterFields.Add(filter.Field.FieldName);
                        request.FilterValues.Add(node != null ? node.Name : filter.Value);
                        request.FilterCommands.Add(filter.Command);
                    }
                }
            }

            this.Send(request);
        }

        /// <summary>
        /// Asks the server to delete a row of a database grid control
        /// </summary>
        public void DeleteDBGridControlData(ISDBGridControl control, List<ColumnInfo> columns, List<object> row)
        {
            // The row is found by its key columns (the grid keeps its table's keys in hidden
            // columns), or by all its values when the table has no key.
            var keyColumns = new List<ColumnInfo>();
            var keyValues = new List<object>();
            for (int i = 0; i < columns.Count && i < row.Count; i++)
            {
                if (columns[i].IsPrimaryKey)
                {
                    keyColumns.Add(columns[i]);
                    keyValues.Add(row[i]);
                }
            }

            if (keyColumns.Count == 0)
            {
                keyColumns.AddRange(columns);
                keyValues.AddRange(row);
            }

            ISDBTable table = control.Table;
            this.DBDeleteRow(this.Project.MainDatabase.ID, table.Schema, table.Table, keyColumns, keyValues);
        }

        /// <summary>
        /// Asks the server to add or update a row of a database grid control
        /// </summary>
        public void SaveDBGridControlData(ISDBGridControl control, List<ColumnInfo> columns, List<object> row, bool adding)
        {
            ISDBTable table = control.Table;
            if (!adding)
            {
                // Updated by its key columns, marked IsPrimaryKey.
                this.DBUpdateRow(this.Project.MainDatabase.ID, table.Schema, table.Table, columns, row);
                return;
            }

            // A new row's uuid key (left out by the grid, which leaves keys to the database) is
            // made here, so that the row notice carries it and the row can be edited at once.
            var newColumns = new List<ColumnInfo>(columns);
            var newRow = new List<object>(row);
            foreach (ISObject child in table)
            {
                ISDBField field = child as ISDBField;
                if (field != null && field.IsPrimaryKey && field.FieldType == FieldType.Guid && !newColumns.Exists(c => c.Name == field.FieldName))
                {
                    ColumnInfo key = field.ToColumnInfo();
                    key.IsPrimaryKey = true;
                    newColumns.Insert(0, key);
                    newRow.Insert(0, Guid.NewGuid());
                }
            }

            this.DBAddRow(this.Project.MainDatabase.ID, table.Schema, table.Table, newColumns, newRow);
        }

        /// <summary>
        /// Asks the server for rows of a table; the answer is DBTableData
        /// </summary>
        public void DBLoadRequest(uint databaseID, string table, List<string> columns, IList<ColumnInfo> whereColumns, IList<object> whereValues, DbOperation operation = DbOperation.All, uint offset = 0, uint count = uint.MaxValue)
        {
            this.DBLoadRequest(databaseID, table, null, table, columns, whereColumns, whereValues, operation, offset, count);
        }

        /// <summary>
        /// Asks the server for rows of a table in a schema; the answer is DBTableData
        /// </summary>
        public void DBLoadRequest(uint databaseID, string schema, string table, List<string> columns, IList<ColumnInfo> whereColumns, IList<object> whereValues, DbOperation operation, uint offset, uint count)
        {
            this.DBLoadRequest(databaseID, table, schema, table, columns, whereColumns, whereValues, operation, offset, count);
        }

        /// <summary>
        /// Asks the server for rows of a table in a schema; the answer is DBTableData with queryID
        /// </summary>
        public void DBLoadRequest(uint databaseID, string queryID, string schema, string table, List<string> columns, IList<ColumnInfo> whereColumns, IList<object> whereValues, DbOperation operation = DbOperation.All, uint offset = 0, uint count = uint.MaxValue)
        {
            this.Send(new DBLoadRequestMessage
            {
                DatabaseID = databaseID,
                QueryID = queryID,
                Schema = schema,
                Table = table,
                Columns = columns,
                WhereColumns = ToList(whereColumns),
                WhereValues = ToList(whereValues),
                Operation = operation,
                Offset = offset,
                Count = count
            });
        }

        /// <summary>
        /// Asks the server to run an SQL query; the answer is DBTableData with queryID
        /// </summary>
        public void DBSQLQuery(uint databaseID, string queryID, string sql, IList<ColumnInfo> parameterColumns = null, IList<object> parameterValues = null, uint offset = 0, uint count = uint.MaxValue)
        {
            this.Send(new DBSQLQueryMessage
            {
                DatabaseID = databaseID,
                QueryID = queryID,
                Sql = sql,
                ParameterColumns = ToList(parameterColumns),
                ParameterValues = ToList(parameterValues),
                Offset = offset,
                Count = count
            });
        }

        /// <summary>
        /// Asks the server to add a row
        /// </summary>
        public void DBAddRow(uint databaseID, string table, IList<ColumnInfo> columns, IList<object> values)
        {
            this.DBAddRow(databaseID, null, table, columns, values);
        }

        /// <summary>
        /// Asks the server to add a row to a table in a schema
        /// </summary>
        public void DBAddRow(uint databaseID, string schema, string table, IList<ColumnInfo> columns, IList<object> values)
        {
            this.Send(new DBRowMessage { Operation = DBRowOperation.Add, DatabaseID = databaseID, Schema = schema, Table = table, Columns = ToList(columns), Values = ToList(values) });
        }

        /// <summary>
        /// Asks the server to update a row
        /// </summary>
        public void DBUpdateRow(uint databaseID, string table, IList<ColumnInfo> columns, IList<object> values)
        {
            this.DBUpdateRow(databaseID, null, table, columns, values);
        }

        /// <summary>
        /// Asks the server to update a row of a table in a schema
        /// </summary>
        public void DBUpdateRow(uint databaseID, string schema, string table, IList<ColumnInfo> columns, IList<object> values)
        {
            this.Send(new DBRowMessage { Operation = DBRowOperation.Update, DatabaseID = databaseID, Schema = schema, Table = table, Columns = ToList(columns), Values = ToList(values) });
        }

        /// <summary>
        /// Asks the server to delete the rows that match the key columns
        /// </summary>
        public void DBDeleteRow(uint databaseID, string table, IList<ColumnInfo> keyColumns, IList<object> keyValues)
        {
            this.DBDeleteRow(databaseID, null, table, keyColumns, keyValues);
        }

        /// <summary>
        /// Asks the server to delete the rows of a table in a schema that match the key columns
        /// </summary>
        public void DBDeleteRow(uint databaseID, string schema, string table, IList<ColumnInfo> keyColumns, IList<object> keyValues)
        {
            this.Send(new DBRowMessage { Operation = DBRowOperation.Delete, DatabaseID = databaseID, Schema = schema, Table = table, Columns = ToList(keyColumns), Values = ToList(keyValues) });
        }

        /// <summary>
        /// Starts collecting the following database requests into one transaction
        /// </summary>
        public void DBStartTransaction()
        {
            this.DBStartTransaction(null);
        }

        /// <summary>
        /// Starts a transaction whose row notices, errors and result carry queryID
        /// </summary>
        public void DBStartTransaction(string queryID)
        {
            this.Send(new DBTransactionMessage { Start = true, QueryID = queryID });
        }

        /// <summary>
        /// Sends the collected transaction; the answer is DBTransactionResult
        /// </summary>
        public void DBTransactionComplete()
        {
            this.Send(new DBTransactionMessage { Start = false });
        }

        /// <summary>
        /// Asks the server for its version information; the answer is VersionInfo
        /// </summary>
        public void GetVersionInfo()
        {
            this.Send(new GetVersionInfoMessage());
        }

        /// <summary>
        /// Asks the server whether a driver is online; the answer is DriverQueryResponse
        /// </summary>
        public void DriverQuery(uint driverID)
        {
            this.Send(new DriverQueryMessage(driverID));
        }

        /// <summary>
        /// Acknowledges an alarm with the operator's comments
        /// </summary>
        public void AckAlarm(uint alarmID, string comments)
        {
            // The local copy takes the acknowledgement at once, so that a clear sent right after
            // it (an acknowledge that also clears) is not refused; the server's AlarmStatus
            // confirms it at every client.
            AlarmData alarm = this.FindAlarm(alarmID);
            if (alarm != null)
            {
                alarm.Acked = true;
            }

            this.Send(new AckAlarmMessage { AlarmID = alarmID, Comments = comments ?? string.Empty });
        }

        /// <summary>
        /// Clears an alarm with the operator's comments
        /// </summary>
        public void ClearAlarm(uint alarmID, string comments, out bool cleared, out bool ackRequired, out bool commentRequired)
        {
            // An alarm is cleared once it is acknowledged (when it must be) and, when it requires
            // a report, with a comment that is not blank. The request is sent only then; a layout
            // whose clear button does nothing clears nothing.
            AlarmData alarm = this.FindAlarm(alarmID);
            ackRequired = alarm != null && alarm.AckRequired && !alarm.Acked;
            commentRequired = alarm != null && alarm.ReportRequired && string.IsNullOrWhiteSpace(comments);
            cleared = alarm != null && !ackRequired && !commentRequired &&
                (this.IMLayout == null || this.IMLayout.ClearOperation != ClearOperation.Ignore);
            if (cleared)
            {
                this.Send(new ClearAlarmMessage { AlarmID = alarmID, Comments = comments ?? string.Empty });
            }
        }

        /// <summary>
        /// Reports a mouse action on a live screen object
        /// </summary>
        public void ObjectClicked(uint objectID, ClickType clickType)
        {
            this.Send(new ObjectClickedMessage { ObjectID = objectID, ClickType = clickType });
        }

        /// <summary>
        /// Reports that a popup screen was closed
        /// </summary>
        public void PopupClosed(ISPopupScreen screen)
        {
            if (screen != null)
            {
                this.Send(new PopupClosedMessage { PopupID = screen.ID });
            }
        }

        /// <summary>
        /// Sends a message to the server
        /// </summary>
        public void SendMessage(MessageBase message)
        {
            this.Send(message);
        }

        /// <summary>
        /// Applies a message from the server to the local copy of the project, then raises its
        /// event; called on the reading thread in the order the messages arrive
        /// </summary>
        public void OnMessage(MessageBase message)
        {
            var notice = message as NodeNoticeMessage;
            var rowNotice = message as DBRowNoticeMessage;
            var tableData = message as DBTableDataMessage;
            var error = message as DBErrorMessage;
            var informational = message as InformationalMessage;
            var stateSet = message as StateSetMessage;
            var report = message as ReportMessage;
            this.files.ReadingThread = System.Threading.Thread.CurrentThread;
            if (notice != null)
            {
                this.OnNodeNotice(notice);
            }
            else if (rowNotice != null)
            {
                var args = new DBRowArgs(rowNotice.SessionID, rowNotice.QueryID, rowNotice.Transaction, rowNotice.Schema,
                    rowNotice.Table, rowNotice.Columns, rowNotice.Values);
                var handler = rowNotice.Operation == DBRowOperation.Add ? this.DBRowAdded
                    : rowNotice.Operation == DBRowOperation.Update ? this.DBRowUpdated : this.DBRowDeleted;
                handler?.Invoke(this, args);
            }
            else if (tableData != null)
            {
                this.DBTableData?.Invoke(this, new DBTableArgs(tableData.QueryID, tableData.Table, tableData.Columns, tableData.Rows));
            }
            else if (error != null)
            {
                this.DBError?.Invoke(this, new DBErrorArgs(error.QueryID, error.Error));
            }
            else if (message is DBTransactionResultMessage)
            {
                this.DBTransactionResult?.Invoke(this, new DBTransactionResultArgs(((DBTransactionResultMessage)message).QueryID));
            }
            else if (informational != null)
            {
                this.ClientInformational?.Invoke(this, new ClientInformationalArgs(informational.Text, informational.Speak));
            }
            else if (message is VersionInfoMessage)
            {
                this.VersionInfo?.Invoke(this, new MessageArgs(message));
            }
            else if (message is LicenseInfoMessage)
            {
                this.LicenseInfo = (LicenseInfoMessage)message;
                this.LicenseUpdated?.Invoke(this, EventArgs.Empty);
            }
            else if (stateSet != null)
            {
                if (stateSet.SetType == StateSetMessage.StateType.Limit)
                {
                    // The screen objects that follow the node take their new states first.
                    foreach (ISScreenObject changed in this.pointStates.Set(this.Project, stateSet.PointId, stateSet.State))
                    {
                        this.StateChange?.Invoke(this, new StateChangeArgs(changed.ID));
                    }
                }

                this.StateChange?.Invoke(this, new StateChangeArgs(stateSet.PointId));
                this.Activity?.Invoke(this, new MessageArgs(message));
            }
            else if (message is CardReadMessage)
            {
                var read = (CardReadMessage)message;
                this.Activity?.Invoke(this, new MessageArgs(message));
                this.CardActivity?.Invoke(this, new CardActivityArgs(read, read.CardColumns, read.CardData));
            }
            else if (message is FileDataMessage)
            {
                this.files.OnFileData((FileDataMessage)message);
            }
            else if (report != null)
            {
                this.Report?.Invoke(this, new ReportArgs(report.ReportID, report.Print));
            }
            else if (message is BeginEditMessage)
            {
                this.BeginEdit?.Invoke(this, new RefreshArgs(((BeginEditMessage)message).NodeID, this.SessionID));
            }
            else if (message is DriverListMessage)
            {
                var drivers = (DriverListMessage)message;
                this.DriverList?.Invoke(this, new DriverListArgs(drivers.ParentID, drivers.DriverList));
            }
            else if (message is RTUListMessage)
            {
                var rtus = (RTUListMessage)message;
                this.RTUList?.Invoke(this, new RTUListArgs(rtus.ParentID, rtus.DriverID, rtus.RTUList));
            }
            else if (message is AlarmChangeMessage || message is AlarmStatusMessage || message is ExecuteActionMessage ||
                message is ScreenChangeMessage || message is PopupMessage || message is DBGridMessage)
            {
                this.OnLiveNotice(message);
            }
            else if (message is DriverQueryMessage)
            {
                this.DriverQueryResponse?.Invoke(this, new MessageArgs(message));
            }
            else if (message is CommMethodListMessage)
            {
                var commMethods = (CommMethodListMessage)message;
                this.CommMethodList?.Invoke(this, new CommMethodListArgs(commMethods.ParentID, commMethods.CommMethodList));
            }
        }

        /// <summary>
        /// Applies a tree notice to the local copy of the project and raises its event
        /// </summary>
        private void OnNodeNotice(NodeNoticeMessage notice)
        {
            var args = new RefreshArgs(notice.NodeID, notice.SessionID);
            var node = this.Project.FindNodeByID(notice.NodeID);
            var parent = this.Project.FindNodeByID(notice.ParentID);
            switch (notice.Notice)
            {
                case NodeNotice.Added:
                    parent.AddChild(notice.Node, notice.Index);
                    this.NodeAdded?.Invoke(this, args);
                    break;
                case NodeNotice.Changed:
                    node.Update(notice.Node);
                    this.NodeChanged?.Invoke(this, args);
                    break;
                case NodeNotice.Deleting:
                    this.NodeDeleting?.Invoke(this, args);
                    break;
                case NodeNotice.Deleted:
                    node?.Parent?.RemoveChild(node);
                    this.NodeDeleted?.Invoke(this, args);
                    break;
                case NodeNotice.Moved:
                    parent.AddChild(node, notice.Index);
                    this.NodeMoved?.Invoke(this, new NodeMovedArgs(notice.NodeID, notice.OldParentID));
                    break;
            }
        }

        /// <summary>
        /// Applies a live view notice (alarms, operator actions, screen changes, popups, grid
        /// commands) to the local copy and raises its event
        /// </summary>
        private void OnLiveNotice(MessageBase message)
        {
            var alarmChange = message as AlarmChangeMessage;
            var alarmStatus = message as AlarmStatusMessage;
            var action = message as ExecuteActionMessage;
            var screenChange = message as ScreenChangeMessage;
            var popup = message as PopupMessage;
            if (alarmChange != null && alarmChange.Alarm != null)
            {
                // The views read AlarmList under its lock; they marshal its change events.
                lock (this.AlarmList)
                {
                    AlarmData old = this.FindAlarm(alarmChange.Alarm.AlarmID);
                    if (old == null)
                    {
                        this.AlarmList.Add(alarmChange.Alarm);
                    }
                    else
                    {
                        this.AlarmList[this.AlarmList.IndexOf(old)] = alarmChange.Alarm;
                    }
                }

                this.AlarmChange?.Invoke(this, new AlarmArgs(alarmChange.Alarm.AlarmID, alarmChange.Alarm, alarmChange.BringToFront));
            }
            else if (alarmStatus != null)
            {
                lock (this.AlarmList)
                {
                    AlarmData alarm = this.FindAlarm(alarmStatus.AlarmID);
                    if (alarm != null)
                    {
                        alarm.Acked = alarmStatus.Acked;
                        alarm.Comments = alarmStatus.Comments ?? alarm.Comments;
                        if (alarmStatus.Cleared)
                        {
                            this.AlarmList.Remove(alarm);
                        }
                    }
                }

                this.AlarmStatus?.Invoke(this, new AlarmStatusArgs(alarmStatus.AlarmID, alarmStatus.Acked, alarmStatus.Cleared));
            }
            else if (action != null)
            {
                this.ExecuteAction?.Invoke(this, new ExecuteActionArgs(action.Action, action.TargetID));
            }
            else if (screenChange != null)
            {
                this.ScreenChange?.Invoke(this, new ScreenChangeArgs(screenChange.ScreenID, screenChange.ChangeType));
            }
            else if (popup != null)
            {
                var args = new PopupArgs(popup.ObjectID, popup.Show, popup.Dialog, popup.Left, popup.Top);
                if (this.Project.FindNodeByID(popup.ObjectID) is ISPopupQueue)
                {
                    this.PopupQueue?.Invoke(this, args);
                }
                else
                {
                    this.OnPopup(this, args);
                }
            }
            else if (message is DBGridMessage)
            {
                this.DBGrid?.Invoke(this, new MessageArgs(message));
            }
        }

        /// <summary>
        /// The alarm of the alarm list with an alarm ID, or null
        /// </summary>
        private AlarmData FindAlarm(uint alarmID)
        {
            lock (this.AlarmList)
            {
                foreach (AlarmData alarm in this.AlarmList)
                {
                    if (alarm.AlarmID == alarmID)
                    {
                        return alarm;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sends a request to the server
        /// </summary>
        private void Send(MessageBase message)
        {
            this.ClientManager.SendMessage(message);
        }

        /// <summary>
        /// Copies an optional list into a serializable one
        /// </summary>
        private static List<T> ToList<T>(IEnumerable<T> items)
        {
            return items == null ? null : new List<T>(items);
        }
    }
}
