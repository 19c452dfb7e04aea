using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// The "Tokens" tab of the access management view: the personnel and token list and the
    /// token pages (data, access, activity, badge, ...) in a tab control of their own.
    /// </summary>
    /// <remarks>
    /// With several cards per person (IsMultiID) people are rows of "AllPersonnel" (key "id")
    /// and their cards rows of "CardToken"; with one card per person both are one row of
    /// "SingleCard" (key "personnel_id"). The card data screens of the project decide which.
    /// </remarks>
    public class TokensTab : TabPage, IAccessManagementPage
    {
        /// <summary>
        /// Query ID of the transaction that saves an added or edited person or card.
        /// </summary>
        public const string SaveQueryID = "SavePersonnel";

        /// <summary>
        /// Marshals OnRefresh onto the tab's thread.
        /// </summary>
        public delegate void OnRefreshDelegate(string queryID, string table, List<ColumnInfo> columns, List<List<object>> rows);

        /// <summary>
        /// Marshals RowAdded onto the tab's thread.
        /// </summary>
        public delegate void RowAddedDelegate(string table, List<ColumnInfo> columns, List<object> row);

        /// <summary>
        /// Marshals RowUpdated onto the tab's thread.
        /// </summary>
        public delegate void RowUpdatedDelegate(string table, List<ColumnInfo> columns, List<object> row);

        /// <summary>
        /// Marshals RowDeleted onto the tab's thread.
        /// </summary>
        public delegate void RowDeletedDelegate(string table, List<ColumnInfo> columns, List<object> row);

        /// <summary>
        /// Marshals ChangePersonnelSelection onto the tab's thread.
        /// </summary>
        public delegate void ChangePersonnelSelectionDelegate(Guid personnelID);

        /// <summary>
        /// Marshals ChangeTokenSelection onto the tab's thread.
        /// </summary>
        public delegate void ChangeTokenSelectionDelegate(Guid tokenID);

        /// <summary>
        /// Marshals EnableControls onto the tab's thread.
        /// </summary>
        public delegate void EnableControlsDelegate(bool enableAll);

        /// <summary>
        /// Marshals the end of a transaction onto the tab's thread.
        /// </summary>
        private delegate void QueryDelegate(string queryID);

        /// <summary>
        /// The people of the list, by ID: their list columns' values.
        /// </summary>
        private readonly Dictionary<Guid, List<object>> personRows = new Dictionary<Guid, List<object>>();

        /// <summary>
        /// The cards of the selected person, by token ID: the columns and values of their rows.
        /// </summary>
        private readonly Dictionary<Guid, KeyValuePair<List<ColumnInfo>, List<object>>> tokenRows = new Dictionary<Guid, KeyValuePair<List<ColumnInfo>, List<object>>>();

        private SplitContainer splitContainer;
        private Label personnelLabel;
        private DataGridView personnelGrid;
        private Label tokensLabel;
        private DataGridView tokenGrid;
        private FlowLayoutPanel buttonPanel;
        private Button addPersonnelButton;
        private Button addTokenButton;
        private Button editButton;
        private Button saveButton;
        private Button cancelButton;
        private Button deleteButton;
        private Button deleteTokenButton;
        private Button searchButton;
        private Button showAllButton;
        private Button addCardRangeButton;
        private Button assignAccessButton;
        private Button removeAccessButton;

        /// <summary>
        /// The session; replaced by Init at every logon.
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// Reference to the design view.
        /// </summary>
        public ISDesignView DesignView { get; set; }

        /// <summary>
        /// Event handler for debug log messages.
        /// </summary>
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        /// <summary>
        /// True while a new person is being added.
        /// </summary>
        public bool AddingPersonnel { get; private set; }

        /// <summary>
        /// True while the selected person is being edited.
        /// </summary>
        public bool EditingPersonnel { get; private set; }

        /// <summary>
        /// True while a token is being added to the selected person.
        /// </summary>
        public bool AddingToken { get; private set; }

        /// <summary>
        /// True while the pages take search criteria.
        /// </summary>
        public bool Searching { get; private set; }

        /// <summary>
        /// True when a person may hold several cards (table MultiCard), otherwise SingleCard.
        /// </summary>
        public bool IsMultiID { get; private set; }

        /// <summary>
        /// The access page, or null when not shown.
        /// </summary>
        public TokenAccessPage TokenAccessPage { get; private set; }

        /// <summary>
        /// The activity page, or null when not shown.
        /// </summary>
        public TokenActivityPage TokenActivityPage { get; private set; }

        /// <summary>
        /// The badge page, or null when not shown.
        /// </summary>
        public TokenBadgePage TokenBadgePage { get; private set; }

        /// <summary>
        /// Search columns of the record asked for by "View Card Record".
        /// </summary>
        public ColumnInfo[] ViewCardRecordColumns { get; set; }

        /// <summary>
        /// Search values of the record asked for by "View Card Record".
        /// </summary>
        public object[] ViewCardRecordValues { get; set; }

        /// <summary>
        /// The selected person, or Guid.Empty.
        /// </summary>
        public Guid PersonnelID { get; private set; }

        /// <summary>
        /// The selected card, or Guid.Empty.
        /// </summary>
        public Guid TokenID { get; private set; }

        /// <summary>
        /// The people a search found, or null when the list shows everyone.
        /// </summary>
        public HashSet<Guid> SearchResult { get; private set; }

        /// <summary>
        /// The pages that show the card data screens.
        /// </summary>
        public List<TokenDataPage> DataPages { get; private set; }

        /// <summary>
        /// The vehicles page, or null when the project has no vehicle data screen.
        /// </summary>
        public VehiclePage VehiclePage { get; private set; }

        /// <summary>
        /// The table that holds the people.
        /// </summary>
        public string PersonnelTable
        {
            get { return this.IsMultiID ? "AllPersonnel" : "SingleCard"; }
        }

        /// <summary>
        /// The key column of the people's table.
        /// </summary>
        public string PersonnelKey
        {
            get { return this.IsMultiID ? "id" : "personnel_id"; }
        }

        /// <summary>
        /// The table that holds the cards.
        /// </summary>
        public string TokenTable
        {
            get { return this.IsMultiID ? "CardToken" : "SingleCard"; }
        }

        /// <summary>
        /// True while an add, edit or search is open.
        /// </summary>
        private bool InMode
        {
            get { return this.AddingPersonnel || this.EditingPersonnel || this.AddingToken || this.Searching; }
        }

        /// <summary>
        /// True from a save until its result or error.
        /// </summary>
        private bool SavePending { get; set; }

        /// <summary>
        /// True from sending a card range until the list is loaded again.
        /// </summary>
        private bool AddingCardRange { get; set; }

        /// <summary>
        /// True while the grids are filled by code.
        /// </summary>
        private bool Filling { get; set; }

        /// <summary>
        /// A person to select once the list holds them.
        /// </summary>
        private Guid PendingPersonnelID { get; set; }

        /// <summary>
        /// A card to select once the selected person's cards are loaded.
        /// </summary>
        private Guid PendingTokenID { get; set; }

        /// <summary>
        /// The columns of the personnel list (the key first).
        /// </summary>
        private List<string> PersonnelListColumns { get; set; }

        /// <summary>
        /// Access sets chosen in AccessRightsForm, waiting for the cards of the selected people.
        /// </summary>
        private List<AccessSet> PendingAccessSets { get; set; }

        /// <summary>
        /// True when PendingAccessSets are to be assigned, false to be removed.
        /// </summary>
        private bool PendingAssign { get; set; }

        /// <summary>
        /// The people whose cards get PendingAccessSets.
        /// </summary>
        private List<Guid> PendingAccessPersonnel { get; set; }

        /// <summary>
        /// True when AccessRightsForm's "Download" was ticked: the cards of
        /// PendingAccessSets are downloaded once the links are saved.
        /// </summary>
        private bool PendingAccessDownload { get; set; }

        /// <summary>
        /// The tab control that holds the token pages.
        /// </summary>
        private TabControl PageTabControl { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TokensTab(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            this.Session = session;
            this.OutputDebugHandler = outputDebugHandler;
            this.DataPages = new List<TokenDataPage>();
            this.PersonnelListColumns = new List<string>();
            this.InitializeComponent();
        }

        /// <summary>
        /// Called at every logon with the new session: builds the pages for the project's card
        /// data screens and loads the personnel list.
        /// </summary>
        public void Init(ISDesignView designView, SessionInfo session)
        {
            if (this.Session != null)
            {
                this.Session.DBTransactionResult -= this.OnDBTransactionResult;
                this.Session.DBError -= this.OnDBError;
            }

            this.DesignView = designView;
            this.Session = session;
            this.Session.DBTransactionResult += this.OnDBTransactionResult;
            this.Session.DBError += this.OnDBError;

            this.OnLogoff();
            this.PersonnelID = Guid.Empty;
            this.TokenID = Guid.Empty;
            this.PendingPersonnelID = Guid.Empty;
            this.PendingTokenID = Guid.Empty;
            this.SearchResult = null;
            this.personRows.Clear();
            this.tokenRows.Clear();
            this.personnelGrid.Rows.Clear();
            this.personnelGrid.Columns.Clear();
            this.tokenGrid.Rows.Clear();
            this.tokenGrid.Columns.Clear();

            this.CreatePages();
            this.CreateGridColumns();
            this.RequestPersonnelList();
            this.EnableControls(true);
        }

        /// <summary>
        /// Called when the user logs off or exits: ends any add, edit or search.
        /// </summary>
        public void OnLogoff()
        {
            this.AddingPersonnel = false;
            this.EditingPersonnel = false;
            this.AddingToken = false;
            this.Searching = false;
            this.SavePending = false;
            this.AddingCardRange = false;
        }

        /// <summary>
        /// Passes a node addition on to the token pages.
        /// </summary>
        public void OnNodeAdded(uint objectID)
        {
            foreach (ITokenManagementPage page in this.Pages())
                page.OnNodeAdded(objectID);
        }

        /// <summary>
        /// Passes a node change on to the token pages.
        /// </summary>
        public void OnNodeChanged(object sender, RefreshArgs args)
        {
            foreach (ITokenManagementPage page in this.Pages())
                page.OnNodeChanged(args.ObjectID);
        }

        /// <summary>
        /// Passes a coming node deletion on to the token pages.
        /// </summary>
        public void OnNodeDeleting(uint objectID)
        {
            foreach (ITokenManagementPage page in this.Pages())
                page.OnNodeDeleting(objectID);
        }

        /// <summary>
        /// Passes a node deletion on to the token pages.
        /// </summary>
        public void OnNodeDeleted(uint objectID)
        {
            foreach (ITokenManagementPage page in this.Pages())
                page.OnNodeDeleted(objectID);
        }

        /// <summary>
        /// True when the page is currently shown in this tab.
        /// </summary>
        public bool HasPage(TabPage page)
        {
            return page != null && this.PageTabControl.TabPages.Contains(page);
        }

        /// <summary>
        /// Takes the rows of a personnel, token or activity query.
        /// </summary>
        public void OnRefresh(string queryID, string table, List<ColumnInfo> columns, List<List<object>> rows)
        {
            switch (queryID)
            {
                case "PersonnelList":
                    this.OnPersonnelList(columns, rows);
                    break;

                case "PersonnelRecord":
                    // The record of the selected person; a late reply for someone else is dropped.
                    if (!this.InMode && rows.Count > 0 && AsGuid(Value(columns, rows[0], this.PersonnelKey)) == this.PersonnelID)
                    {
                        this.SetPageValues(this.PersonnelTable, columns, rows[0]);
                    }
                    break;

                case "PersonnelTokens":
                    this.OnPersonnelTokens(columns, rows);
                    break;

                case "Search":
                    this.OnSearchResult(columns, rows);
                    break;

                case "ViewCardRecord":
                    this.OnViewCardRecord(columns, rows);
                    break;

                case "AccessRights":
                    this.OnAccessRightsCards(columns, rows);
                    break;

                case "Activity":
                    if (this.HasPage(this.TokenActivityPage))
                        this.TokenActivityPage.OnRefresh(table, columns, rows);
                    break;
            }
        }

        /// <summary>
        /// Takes a row added to a personnel or token table (by any client).
        /// </summary>
        public void RowAdded(string table, List<ColumnInfo> columns, List<object> row)
        {
            // A card range is followed by a new load of the whole list.
            if (this.AddingCardRange)
                return;

            if (table == this.PersonnelTable)
            {
                Guid personnelID = AsGuid(Value(columns, row, this.PersonnelKey));
                if (personnelID != Guid.Empty && !this.personRows.ContainsKey(personnelID))
                {
                    List<object> listRow = new List<object>();
                    foreach (string column in this.PersonnelListColumns)
                        listRow.Add(Value(columns, row, column));
                    this.personRows[personnelID] = listRow;
                    if (this.SearchResult == null)
                        this.AddPersonnelRow(personnelID, listRow);
                }
            }

            if (table == this.TokenTable)
            {
                Guid tokenID = AsGuid(Value(columns, row, "token_id"));
                if (tokenID != Guid.Empty && !this.InMode && AsGuid(Value(columns, row, "personnel_id")) == this.PersonnelID && !this.tokenRows.ContainsKey(tokenID))
                {
                    this.tokenRows[tokenID] = new KeyValuePair<List<ColumnInfo>, List<object>>(columns, row);
                    this.AddTokenRow(tokenID, columns, row);
                }
            }

            this.EnableControls(!this.SavePending);
        }

        /// <summary>
        /// Takes a row updated in a personnel or token table (by any client).
        /// </summary>
        public void RowUpdated(string table, List<ColumnInfo> columns, List<object> row)
        {
            if (table == this.PersonnelTable)
            {
                Guid personnelID = AsGuid(Value(columns, row, this.PersonnelKey));
                List<object> listRow;
                if (this.personRows.TryGetValue(personnelID, out listRow))
                {
                    for (int i = 0; i < this.PersonnelListColumns.Count; i++)
                    {
                        int index = IndexOf(columns, this.PersonnelListColumns[i]);
                        if (index >= 0)
                            listRow[i] = row[index];
                    }

                    DataGridViewRow gridRow = FindRow(this.personnelGrid, personnelID);
                    if (gridRow != null)
                    {
                        for (int i = 1; i < this.PersonnelListColumns.Count; i++)
                            gridRow.Cells[i - 1].Value = DatabaseField.FormatValue(listRow[i]);
                    }
                }

                if (personnelID == this.PersonnelID && !this.InMode)
                    this.SetPageValues(table, columns, row);
            }

            if (table == this.TokenTable)
            {
                Guid tokenID = AsGuid(Value(columns, row, "token_id"));
                KeyValuePair<List<ColumnInfo>, List<object>> tokenRow;
                if (this.tokenRows.TryGetValue(tokenID, out tokenRow))
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        int index = IndexOf(tokenRow.Key, columns[c].Name);
                        if (index >= 0)
                            tokenRow.Value[index] = row[c];
                    }

                    DataGridViewRow gridRow = FindRow(this.tokenGrid, tokenID);
                    if (gridRow != null)
                        this.FillTokenCells(gridRow, tokenRow.Key, tokenRow.Value);
                }

                if (tokenID == this.TokenID && !this.InMode)
                    this.SetPageValues(table, columns, row);
            }
        }

        /// <summary>
        /// Takes a row deleted from a personnel or token table (by any client); the columns are
        /// the delete's key columns.
        /// </summary>
        public void RowDeleted(string table, List<ColumnInfo> columns, List<object> row)
        {
            if (table == this.TokenTable)
            {
                Guid tokenID = AsGuid(Value(columns, row, "token_id"));
                Guid personnelID = AsGuid(Value(columns, row, "personnel_id"));
                foreach (Guid id in new List<Guid>(this.tokenRows.Keys))
                {
                    if (id == tokenID || (personnelID != Guid.Empty && personnelID == this.PersonnelID))
                    {
                        this.tokenRows.Remove(id);
                        DataGridViewRow gridRow = FindRow(this.tokenGrid, id);
                        if (gridRow != null)
                            this.tokenGrid.Rows.Remove(gridRow);
                    }
                }

                if (this.TokenID != Guid.Empty && !this.tokenRows.ContainsKey(this.TokenID) && !this.InMode)
                    this.ShowToken(this.SelectedID(this.tokenGrid));
            }

            if (table == this.PersonnelTable)
            {
                Guid personnelID = AsGuid(Value(columns, row, this.PersonnelKey));
                if (this.personRows.Remove(personnelID))
                {
                    DataGridViewRow gridRow = FindRow(this.personnelGrid, personnelID);
                    if (gridRow != null)
                        this.personnelGrid.Rows.Remove(gridRow);
                    if (personnelID == this.PersonnelID && !this.InMode)
                        this.ShowPerson(this.SelectedID(this.personnelGrid));
                }
            }

            this.EnableControls(!this.SavePending);
        }

        /// <summary>
        /// Selects a person in the list (a person this session added); when the list does not
        /// hold them yet, they are selected when it does.
        /// </summary>
        public void ChangePersonnelSelection(Guid personnelID)
        {
            if (this.AddingCardRange)
                return;

            if (!this.personRows.ContainsKey(personnelID))
            {
                this.PendingPersonnelID = personnelID;
                return;
            }

            if (this.SearchResult != null && !this.SearchResult.Contains(personnelID))
            {
                this.SearchResult = null;
                this.FillPersonnelGrid();
            }

            this.SelectRow(this.personnelGrid, personnelID);
            if (!this.InMode && personnelID != this.PersonnelID)
                this.ShowPerson(personnelID);
        }

        /// <summary>
        /// Selects a token in the list; when the selected person's cards do not hold it yet, it is
        /// selected when they do.
        /// </summary>
        public void ChangeTokenSelection(Guid tokenID)
        {
            if (this.AddingCardRange)
                return;

            if (!this.tokenRows.ContainsKey(tokenID))
            {
                this.PendingTokenID = tokenID;
                return;
            }

            this.SelectRow(this.tokenGrid, tokenID);
            if (!this.InMode && tokenID != this.TokenID)
                this.ShowToken(tokenID);
        }

        /// <summary>
        /// Enables the controls for the current mode; true enables all the buttons, false
        /// disables them all (while a save is on its way).
        /// </summary>
        public void EnableControls(bool enableAll)
        {
            bool inMode = this.InMode;
            bool idle = enableAll && !inMode && !this.AddingCardRange;
            bool personSelected = this.PersonnelID != Guid.Empty;
            this.personnelGrid.Enabled = idle;
            this.tokenGrid.Enabled = idle;
            this.addPersonnelButton.Enabled = idle;
            this.addTokenButton.Enabled = idle && this.IsMultiID && personSelected;
            this.editButton.Enabled = idle && personSelected;
            this.deleteButton.Enabled = idle && personSelected;
            this.deleteTokenButton.Enabled = idle && this.IsMultiID && this.TokenID != Guid.Empty;
            this.searchButton.Enabled = idle;
            this.showAllButton.Enabled = idle && this.SearchResult != null;
            this.addCardRangeButton.Enabled = idle;
            this.assignAccessButton.Enabled = idle && this.personnelGrid.SelectedRows.Count > 0;
            this.removeAccessButton.Enabled = idle && this.personnelGrid.SelectedRows.Count > 0;
            this.saveButton.Enabled = enableAll && inMode;
            this.cancelButton.Enabled = enableAll && inMode;
            this.saveButton.Text = this.Searching ? "Find" : "Save";
            this.personnelLabel.Text = this.SearchResult == null ? "Personnel" : "Personnel (search results: " + this.SearchResult.Count + ")";

            foreach (ITokenManagementPage page in this.Pages())
                page.EnableControls(enableAll && inMode, this.AddingToken, false, null);
        }

        /// <summary>
        /// Reloads the whole personnel list (safe on any thread: it only sends the request).
        /// </summary>
        public void RequestPersonnelList()
        {
            ISDatabase database = this.Session.Project.MainDatabase;
            this.Session.DBLoadRequest(database.ID, "PersonnelList", "extra", this.PersonnelTable, new List<string>(this.PersonnelListColumns), null, null, DbOperation.All, 0, uint.MaxValue);
        }

        /// <summary>
        /// Loads the selected person's record into the pages (the list's selection changed, or a
        /// data page has just built its fields).
        /// </summary>
        public void OnPersonnelSelectionChanged(object sender, EventArgs e)
        {
            if (this.InMode || this.Filling)
                return;

            Guid personnelID = this.SelectedID(this.personnelGrid);
            if (personnelID != this.PersonnelID || sender is TokenDataPage)
                this.ShowPerson(personnelID);
            else
                this.EnableControls(true);
        }

        /// <summary>
        /// Starts adding a person, with the given columns (e.g. a card just read) filled in.
        /// </summary>
        public void OnAddPersonnel(ColumnInfo[] columns, object[] values)
        {
            // An open add or edit keeps its input (the view change was refused for it).
            if (this.AddingPersonnel || this.EditingPersonnel || this.AddingToken || this.SavePending)
                return;

            if (this.Searching)
                this.EndSearch();

            this.AddingPersonnel = true;
            this.FillDefaults(this.PersonnelTable);
            if (this.TokenTable != this.PersonnelTable)
                this.FillDefaults(this.TokenTable);
            if (columns != null && columns.Length > 0)
                this.SetPageValues(this.TokenTable, new List<ColumnInfo>(columns), new List<object>(values));
            foreach (ITokenManagementPage page in this.Pages())
                page.OnTokenSelection(Guid.Empty, Guid.Empty);
            if (this.DataPages.Count > 0)
                this.PageTabControl.SelectedTab = this.DataPages[0];
            this.EnableControls(true);
        }

        /// <summary>
        /// The token pages currently in the tab control.
        /// </summary>
        private List<ITokenManagementPage> Pages()
        {
            List<ITokenManagementPage> pages = new List<ITokenManagementPage>();
            foreach (TabPage page in this.PageTabControl.TabPages)
                if (page is ITokenManagementPage)
                    pages.Add((ITokenManagementPage)page);
            return pages;
        }

        /// <summary>
        /// Builds the pages: one per card data screen (the vehicle screen gets the vehicles page),
        /// then access, activity, badge (when the project has a badge), card groups, action,
        /// vehicles and visitors.
        /// </summary>
        private void CreatePages()
        {
            SessionInfo oldSession = this.VehiclePage != null ? this.VehiclePage.Session : null;
            if (oldSession != null)
            {
                oldSession.DBTableData -= this.VehiclePage.OnDBTableData;
                oldSession.DBRowAdded -= this.VehiclePage.OnDBRowAdded;
                oldSession.DBRowUpdated -= this.VehiclePage.OnDBRowUpdated;
                oldSession.DBRowDeleted -= this.VehiclePage.OnDBRowDeleted;
            }

            while (this.PageTabControl.TabPages.Count > 0)
            {
                TabPage old = this.PageTabControl.TabPages[0];
                this.PageTabControl.TabPages.Remove(old);
                old.Dispose();
            }

            this.DataPages.Clear();
            this.TokenAccessPage = null;
            this.TokenActivityPage = null;
            this.TokenBadgePage = null;
            this.VehiclePage = null;

            List<ISCardDataScreen> screens = new List<ISCardDataScreen>();
            FindCardDataScreens(this.Session.Project, screens);
            ISCardDataScreen vehicleScreen = null;
            this.IsMultiID = true;
            foreach (ISCardDataScreen screen in screens)
            {
                if (vehicleScreen == null && BindsTable(screen, "AllVehicle"))
                    vehicleScreen = screen;
                if (BindsTable(screen, "SingleCard"))
                    this.IsMultiID = false;
            }

            List<TabPage> pages = new List<TabPage>();
            foreach (ISCardDataScreen screen in screens)
            {
                if (screen != vehicleScreen && this.Session.HasAccess(screen))
                {
                    TokenDataPage dataPage = new TokenDataPage(this.Session, screen, this.OutputDebugHandler);
                    this.DataPages.Add(dataPage);
                    pages.Add(dataPage);
                }
            }

            pages.Add(this.TokenAccessPage = new TokenAccessPage(this.Session, this.OutputDebugHandler));
            pages.Add(this.TokenActivityPage = new TokenActivityPage(this.Session, this.OutputDebugHandler));
            // The badge page needs a badge to show (it selects the first at once).
            bool hasBadges = false;
            if (this.Session.Project.Root_Badges != null)
            {
                foreach (ISObject badge in this.Session.Project.Root_Badges)
                    hasBadges |= badge is ISBadge && this.Session.HasAccess(badge);
            }
            if (hasBadges)
                pages.Add(this.TokenBadgePage = new TokenBadgePage(this.Session, this.OutputDebugHandler));
            pages.Add(new TokenCardGroupsPage(this.Session, this.OutputDebugHandler));
            pages.Add(new TokenActionPage(this.Session, this.OutputDebugHandler));
            if (vehicleScreen != null)
                pages.Add(this.VehiclePage = new VehiclePage(this.Session, vehicleScreen, this.OutputDebugHandler));
            pages.Add(new VisitorsPage(this.Session, this.OutputDebugHandler));

            foreach (TabPage page in pages)
                this.PageTabControl.TabPages.Add(page);
        }

        /// <summary>
        /// Adds the card data screens under a node (not looking into the database node).
        /// </summary>
        private static void FindCardDataScreens(ISObject node, List<ISCardDataScreen> screens)
        {
            foreach (ISObject child in node)
            {
                if (child is ISCardDataScreen)
                    screens.Add((ISCardDataScreen)child);
                else if (!(child is ISDatabase) && !(child is ISScreen))
                    FindCardDataScreens(child, screens);
            }
        }

        /// <summary>
        /// True when a field control of the screen (or below it) is bound to the table.
        /// </summary>
        private static bool BindsTable(ISObject node, string table)
        {
            foreach (ISObject child in node)
            {
                ISDBFieldControl control = child as ISDBFieldControl;
                if (control != null && control.DBField != null && control.DBField.Parent != null && control.DBField.Parent.Table == table)
                    return true;
                if (BindsTable(child, table))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The personnel list shows the people's fields on the data pages (all but pictures);
        /// the card list the card fields.
        /// </summary>
        private void CreateGridColumns()
        {
            this.PersonnelListColumns = new List<string> { this.PersonnelKey };
            foreach (string column in this.DisplayColumns(this.PersonnelTable))
            {
                this.PersonnelListColumns.Add(column);
                this.personnelGrid.Columns.Add(column, this.FieldTitle(this.PersonnelTable, column));
            }
            if (this.personnelGrid.Columns.Count == 0)
                this.personnelGrid.Columns.Add(this.PersonnelKey, this.PersonnelKey);

            foreach (string column in this.DisplayColumns(this.TokenTable))
            {
                if (this.TokenTable == this.PersonnelTable && this.personnelGrid.Columns.Contains(column) && column != "card_number")
                    continue;
                this.tokenGrid.Columns.Add(column, this.FieldTitle(this.TokenTable, column));
            }
            if (this.tokenGrid.Columns.Count == 0)
                this.tokenGrid.Columns.Add("token_id", "token_id");
        }

        /// <summary>
        /// The columns of a table that the data pages show, less keys and pictures.
        /// </summary>
        private List<string> DisplayColumns(string table)
        {
            List<string> columns = new List<string>();
            foreach (TokenDataPage page in this.DataPages)
            {
                List<string> pageColumns = new List<string>();
                page.GetDatabaseColumns(table, pageColumns);
                foreach (string column in pageColumns)
                {
                    ISDBField field = this.FindField(table, column);
                    if (!columns.Contains(column) && column != "id" && column != "personnel_id" && column != "token_id" && (field == null || field.FieldType != FieldType.Json))
                        columns.Add(column);
                }
            }
            return columns;
        }

        /// <summary>
        /// The columns of a table that any page reads or writes, after the given key columns.
        /// </summary>
        private List<string> RecordColumns(string table, params string[] keys)
        {
            List<string> columns = new List<string>(keys);
            foreach (ITokenManagementPage page in this.Pages())
            {
                List<string> pageColumns = new List<string>();
                page.GetDatabaseColumns(table, pageColumns);
                foreach (string column in pageColumns)
                    if (!columns.Contains(column))
                        columns.Add(column);
            }
            return columns;
        }

        /// <summary>
        /// The main database node's field of a table, or null.
        /// </summary>
        private ISDBField FindField(string table, string column)
        {
            foreach (ISObject folder in this.Session.Project.MainDatabase)
            {
                foreach (ISObject child in folder)
                {
                    ISDBTable node = child as ISDBTable;
                    if (node != null && node.Table == table)
                        return node.GetField(column);
                }
            }
            return null;
        }

        /// <summary>
        /// A column's heading: its field's name.
        /// </summary>
        private string FieldTitle(string table, string column)
        {
            ISDBField field = this.FindField(table, column);
            return field != null && !string.IsNullOrEmpty(field.Name) ? field.Name : column;
        }

        /// <summary>
        /// Fills the personnel list from a load of the whole list.
        /// </summary>
        private void OnPersonnelList(List<ColumnInfo> columns, List<List<object>> rows)
        {
            this.AddingCardRange = false;
            this.personRows.Clear();
            foreach (List<object> row in rows)
            {
                List<object> listRow = new List<object>();
                foreach (string column in this.PersonnelListColumns)
                    listRow.Add(Value(columns, row, column));
                Guid personnelID = AsGuid(listRow[0]);
                if (personnelID != Guid.Empty)
                    this.personRows[personnelID] = listRow;
            }

            this.FillPersonnelGrid();
            Guid select = this.PendingPersonnelID != Guid.Empty ? this.PendingPersonnelID : this.PersonnelID;
            this.PendingPersonnelID = Guid.Empty;
            if (FindRow(this.personnelGrid, select) != null)
                this.SelectRow(this.personnelGrid, select);
            if (!this.InMode)
                this.ShowPerson(this.SelectedID(this.personnelGrid));
        }

        /// <summary>
        /// Fills the list grid with the people of the list (those a search found, after a search).
        /// </summary>
        private void FillPersonnelGrid()
        {
            this.Filling = true;
            try
            {
                this.personnelGrid.Rows.Clear();
                foreach (KeyValuePair<Guid, List<object>> person in this.personRows)
                {
                    if (this.SearchResult == null || this.SearchResult.Contains(person.Key))
                        this.AddPersonnelRow(person.Key, person.Value);
                }
                if (this.personnelGrid.Columns.Count > 0)
                    this.personnelGrid.Sort(this.personnelGrid.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                this.personnelGrid.ClearSelection();
                if (this.personnelGrid.Rows.Count > 0)
                    this.SelectRow(this.personnelGrid, (Guid)this.personnelGrid.Rows[0].Tag);
            }
            finally
            {
                this.Filling = false;
            }
        }

        /// <summary>
        /// Adds a person's row to the list grid.
        /// </summary>
        private void AddPersonnelRow(Guid personnelID, List<object> listRow)
        {
            bool filling = this.Filling;
            this.Filling = true;
            DataGridViewRow gridRow = new DataGridViewRow();
            gridRow.CreateCells(this.personnelGrid);
            for (int i = 0; i < gridRow.Cells.Count; i++)
                gridRow.Cells[i].Value = listRow.Count > i + 1 ? DatabaseField.FormatValue(listRow[i + 1]) : personnelID.ToString();
            gridRow.Tag = personnelID;
            this.personnelGrid.Rows.Add(gridRow);
            this.Filling = filling;
        }

        /// <summary>
        /// Shows a person: their list values at once, then their record and cards as they load.
        /// </summary>
        private void ShowPerson(Guid personnelID)
        {
            this.PersonnelID = personnelID;
            this.TokenID = Guid.Empty;
            this.tokenRows.Clear();
            this.tokenGrid.Rows.Clear();
            this.ClearFields(null);

            ISDatabase database = this.Session.Project.MainDatabase;
            if (personnelID == Guid.Empty)
            {
                foreach (ITokenManagementPage page in this.Pages())
                    page.OnTokenSelection(Guid.Empty, Guid.Empty);
            }
            else
            {
                List<ColumnInfo> key = new List<ColumnInfo> { new ColumnInfo(this.PersonnelKey, FieldType.Guid) };
                List<object> value = new List<object> { personnelID };
                this.Session.DBLoadRequest(database.ID, "PersonnelRecord", "extra", this.PersonnelTable, this.RecordColumns(this.PersonnelTable, this.PersonnelKey), key, value, DbOperation.OP_EQUAL, 0, uint.MaxValue);
                key = new List<ColumnInfo> { new ColumnInfo("personnel_id", FieldType.Guid) };
                this.Session.DBLoadRequest(database.ID, "PersonnelTokens", "extra", this.TokenTable, this.RecordColumns(this.TokenTable, "token_id", "personnel_id"), key, value, DbOperation.OP_EQUAL, 0, uint.MaxValue);
            }
            this.EnableControls(true);
        }

        /// <summary>
        /// Fills the card list with the selected person's cards and selects one.
        /// </summary>
        private void OnPersonnelTokens(List<ColumnInfo> columns, List<List<object>> rows)
        {
            if (this.InMode)
                return;

            this.Filling = true;
            try
            {
                this.tokenRows.Clear();
                this.tokenGrid.Rows.Clear();
                foreach (List<object> row in rows)
                {
                    Guid tokenID = AsGuid(Value(columns, row, "token_id"));
                    // A late reply for someone no longer selected is dropped.
                    if (AsGuid(Value(columns, row, "personnel_id")) != this.PersonnelID)
                        return;
                    if (tokenID == Guid.Empty)
                        continue;
                    this.tokenRows[tokenID] = new KeyValuePair<List<ColumnInfo>, List<object>>(columns, row);
                    this.AddTokenRow(tokenID, columns, row);
                }
            }
            finally
            {
                this.Filling = false;
            }

            Guid select = this.tokenRows.ContainsKey(this.PendingTokenID) ? this.PendingTokenID : this.SelectedID(this.tokenGrid);
            this.PendingTokenID = Guid.Empty;
            if (select != Guid.Empty)
                this.SelectRow(this.tokenGrid, select);
            this.ShowToken(select);
        }

        /// <summary>
        /// Adds a card's row to the card grid.
        /// </summary>
        private void AddTokenRow(Guid tokenID, List<ColumnInfo> columns, List<object> row)
        {
            bool filling = this.Filling;
            this.Filling = true;
            DataGridViewRow gridRow = new DataGridViewRow();
            gridRow.CreateCells(this.tokenGrid);
            gridRow.Tag = tokenID;
            this.FillTokenCells(gridRow, columns, row);
            this.tokenGrid.Rows.Add(gridRow);
            this.Filling = filling;
        }

        /// <summary>
        /// Shows a card row's values in its grid row.
        /// </summary>
        private void FillTokenCells(DataGridViewRow gridRow, List<ColumnInfo> columns, List<object> row)
        {
            for (int i = 0; i < this.tokenGrid.Columns.Count; i++)
                gridRow.Cells[i].Value = DatabaseField.FormatValue(Value(columns, row, this.tokenGrid.Columns[i].Name));
        }

        /// <summary>
        /// Shows a card of the selected person on the pages and tells every page.
        /// </summary>
        private void ShowToken(Guid tokenID)
        {
            this.TokenID = tokenID;
            KeyValuePair<List<ColumnInfo>, List<object>> tokenRow;
            if (this.tokenRows.TryGetValue(tokenID, out tokenRow))
                this.SetPageValues(this.TokenTable, tokenRow.Key, tokenRow.Value);
            else if (this.TokenTable != this.PersonnelTable)
                this.ClearFields(this.TokenTable);

            foreach (ITokenManagementPage page in this.Pages())
                page.OnTokenSelection(this.PersonnelID, tokenID);
            this.EnableControls(true);
        }

        /// <summary>
        /// The card grid's selection changed by the user.
        /// </summary>
        private void OnTokenSelectionChanged(object sender, EventArgs e)
        {
            if (this.InMode || this.Filling)
                return;

            Guid tokenID = this.SelectedID(this.tokenGrid);
            if (tokenID != this.TokenID)
                this.ShowToken(tokenID);
        }

        /// <summary>
        /// Shows a row of a table on every page; values the database left empty are shown as
        /// their type's default.
        /// </summary>
        private void SetPageValues(string table, List<ColumnInfo> columns, List<object> row)
        {
            List<object> values = new List<object>();
            for (int i = 0; i < columns.Count; i++)
                values.Add(DatabaseMessageBase.GetValueOrDefault(columns[i], i < row.Count ? row[i] : null));
            foreach (ITokenManagementPage page in this.Pages())
                page.SetControlValues(table, columns, values);
        }

        /// <summary>
        /// Shows every page's defaults for a table.
        /// </summary>
        private void FillDefaults(string table)
        {
            List<ColumnInfo> columns = new List<ColumnInfo>();
            List<object> row = new List<object>();
            foreach (ITokenManagementPage page in this.Pages())
                page.GetDefaultValues(table, columns, row);
            this.SetPageValues(table, columns, row);
        }

        /// <summary>
        /// Blanks the data pages' fields of a table (null: of every table).
        /// </summary>
        private void ClearFields(string table)
        {
            foreach (TokenDataPage page in this.DataPages)
            {
                foreach (Control control in page.Controls)
                {
                    DatabaseField field = control as DatabaseField;
                    if (field != null && field.FieldControl != null && field.FieldControl.DBField != null &&
                        (table == null || (field.FieldControl.DBField.Parent != null && field.FieldControl.DBField.Parent.Table == table)))
                    {
                        field.ClearValue();
                    }
                }
            }
        }

        /// <summary>
        /// Reads every page's values of a table after the given key columns; a column is taken
        /// once (from the first page that has it).
        /// </summary>
        private void GetPageValues(string table, List<ColumnInfo> columns, List<object> row, bool searching)
        {
            List<ColumnInfo> pageColumns = new List<ColumnInfo>();
            List<object> pageRow = new List<object>();
            if (searching)
            {
                foreach (TokenDataPage page in this.DataPages)
                    page.GetControlValues(table, pageColumns, pageRow, true);
            }
            else
            {
                foreach (ITokenManagementPage page in this.Pages())
                    page.GetControlValues(table, pageColumns, pageRow, false);
            }

            for (int i = 0; i < pageColumns.Count; i++)
            {
                if (IndexOf(columns, pageColumns[i].Name) < 0)
                {
                    columns.Add(pageColumns[i]);
                    row.Add(pageRow[i]);
                }
            }
        }

        /// <summary>
        /// Add Personnel: a new person with a new card.
        /// </summary>
        private void OnAddPersonnelClick(object sender, EventArgs e)
        {
            this.OnAddPersonnel(null, null);
        }

        /// <summary>
        /// Add Card: a new card of the selected person; only card fields can be edited.
        /// </summary>
        private void OnAddToken(object sender, EventArgs e)
        {
            if (this.PersonnelID == Guid.Empty || !this.IsMultiID)
                return;

            this.AddingToken = true;
            this.FillDefaults(this.TokenTable);
            foreach (ITokenManagementPage page in this.Pages())
                page.OnTokenSelection(this.PersonnelID, Guid.Empty);
            if (this.DataPages.Count > 0)
                this.PageTabControl.SelectedTab = this.DataPages[0];
            this.EnableControls(true);
        }

        /// <summary>
        /// Edit: the selected person's and card's fields (not the card's identity) and its access.
        /// </summary>
        private void OnEdit(object sender, EventArgs e)
        {
            if (this.PersonnelID == Guid.Empty)
                return;

            this.EditingPersonnel = true;
            this.EnableControls(true);
        }

        /// <summary>
        /// Save (or Find, while searching): one transaction adds or updates the person's and the
        /// card's rows and the card's access sets. The mode ends when it is done; a database error
        /// leaves the edit open.
        /// </summary>
        private void OnSave(object sender, EventArgs e)
        {
            if (this.Searching)
            {
                this.OnFind();
                return;
            }

            ISDatabase database = this.Session.Project.MainDatabase;
            Guid personnelID = this.AddingPersonnel ? Guid.NewGuid() : this.PersonnelID;
            Guid tokenID = this.AddingPersonnel || this.AddingToken ? Guid.NewGuid() : this.TokenID;

            List<ColumnInfo> personColumns = new List<ColumnInfo>();
            List<object> personRow = new List<object>();
            List<ColumnInfo> tokenColumns = new List<ColumnInfo>();
            List<object> tokenRow = new List<object>();
            if (this.IsMultiID)
            {
                personColumns.Add(new ColumnInfo("id", FieldType.Guid, 0, false, true, UpdateFlags.None));
                personRow.Add(personnelID);
                this.GetPageValues(this.PersonnelTable, personColumns, personRow, false);
            }
            tokenColumns.Add(new ColumnInfo("token_id", FieldType.Guid, 0, false, true, UpdateFlags.None));
            tokenRow.Add(tokenID);
            tokenColumns.Add(new ColumnInfo("personnel_id", FieldType.Guid));
            tokenRow.Add(personnelID);
            this.GetPageValues(this.TokenTable, tokenColumns, tokenRow, false);

            this.SavePending = true;
            this.EnableControls(false);
            this.Session.DBStartTransaction(SaveQueryID);
            if (this.AddingPersonnel)
            {
                if (this.IsMultiID)
                    this.Session.DBAddRow(database.ID, "extra", this.PersonnelTable, personColumns, personRow);
                this.Session.DBAddRow(database.ID, "extra", this.TokenTable, tokenColumns, tokenRow);
            }
            else if (this.AddingToken)
            {
                this.Session.DBAddRow(database.ID, "extra", this.TokenTable, tokenColumns, tokenRow);
            }
            else
            {
                if (this.IsMultiID && personColumns.Count > 1)
                    this.Session.DBUpdateRow(database.ID, "extra", this.PersonnelTable, personColumns, personRow);
                if (tokenID != Guid.Empty && tokenColumns.Count > 2)
                    this.Session.DBUpdateRow(database.ID, "extra", this.TokenTable, tokenColumns, tokenRow);
            }
            if (tokenID != Guid.Empty && this.TokenAccessPage != null)
                this.TokenAccessPage.SaveAccess(tokenID);
            this.Session.DBTransactionComplete();

            if (!this.AddingPersonnel)
                this.PendingTokenID = tokenID;
        }

        /// <summary>
        /// Cancel: ends the add, edit or search and shows the selected person as stored.
        /// </summary>
        private void OnCancel(object sender, EventArgs e)
        {
            if (this.Searching)
                this.EndSearch();
            this.AddingPersonnel = false;
            this.EditingPersonnel = false;
            this.AddingToken = false;
            this.PendingTokenID = this.TokenID;
            this.ShowPerson(this.SelectedID(this.personnelGrid));
        }

        /// <summary>
        /// Delete: after confirmation, the selected person with their cards, the cards' access
        /// sets and the person's vehicles, in one transaction.
        /// </summary>
        private void OnDelete(object sender, EventArgs e)
        {
            if (this.PersonnelID == Guid.Empty)
                return;
            if (MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this person and their cards?", "Confirm Personnel Delete", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            ISDatabase database = this.Session.Project.MainDatabase;
            ColumnInfo personnelKey = new ColumnInfo("personnel_id", FieldType.Guid);
            this.Session.DBStartTransaction("DeletePersonnel");
            foreach (Guid tokenID in this.tokenRows.Keys)
                this.Session.DBDeleteRow(database.ID, "AccessSetsToTokens", new List<ColumnInfo> { new ColumnInfo("token_id", FieldType.Guid) }, new List<object> { tokenID });
            this.Session.DBDeleteRow(database.ID, "extra", this.TokenTable, new List<ColumnInfo> { personnelKey }, new List<object> { this.PersonnelID });
            if (this.IsMultiID)
                this.Session.DBDeleteRow(database.ID, "extra", this.PersonnelTable, new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid) }, new List<object> { this.PersonnelID });
            this.Session.DBDeleteRow(database.ID, "extra", "AllVehicle", new List<ColumnInfo> { personnelKey }, new List<object> { this.PersonnelID });
            this.Session.DBTransactionComplete();
        }

        /// <summary>
        /// Delete Card: after confirmation, the selected card and its access sets.
        /// </summary>
        private void OnDeleteToken(object sender, EventArgs e)
        {
            if (this.TokenID == Guid.Empty || !this.IsMultiID)
                return;
            if (MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this card?", "Confirm Card Delete", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            ISDatabase database = this.Session.Project.MainDatabase;
            List<ColumnInfo> key = new List<ColumnInfo> { new ColumnInfo("token_id", FieldType.Guid) };
            List<object> value = new List<object> { this.TokenID };
            this.Session.DBStartTransaction("DeleteToken");
            this.Session.DBDeleteRow(database.ID, "AccessSetsToTokens", key, value);
            this.Session.DBDeleteRow(database.ID, "extra", this.TokenTable, key, value);
            this.Session.DBTransactionComplete();
        }

        /// <summary>
        /// Search: the data pages' fields take criteria; combo boxes offer "***" (any value).
        /// </summary>
        private void OnSearch(object sender, EventArgs e)
        {
            this.Searching = true;
            this.ClearFields(null);
            foreach (TokenDataPage page in this.DataPages)
                page.SetSearchCombos(true);
            if (this.DataPages.Count > 0)
                this.PageTabControl.SelectedTab = this.DataPages[0];
            this.EnableControls(true);
        }

        /// <summary>
        /// Find: asks for the people whose person and card fields equal every value entered;
        /// blank fields and "***" match anything.
        /// </summary>
        private void OnFind()
        {
            List<ColumnInfo> columns = new List<ColumnInfo>();
            List<object> values = new List<object>();
            this.GetSearchCriteria(columns, values);
            if (columns.Count == 0)
            {
                // No criteria: everyone.
                this.SearchResult = null;
                this.EndSearch();
                this.FillPersonnelGrid();
                this.ShowPerson(this.SelectedID(this.personnelGrid));
                return;
            }

            this.EnableControls(false);
            this.Session.DBLoadRequest(this.Session.Project.MainDatabase.ID, "Search", "extra", this.IsMultiID ? "MultiCard" : "SingleCard", new List<string> { "personnel_id" }, columns, values, DbOperation.OP_EQUAL, 0, uint.MaxValue);
        }

        /// <summary>
        /// The search criteria on the data pages: the person and card fields that hold a value.
        /// </summary>
        public void GetSearchCriteria(List<ColumnInfo> columns, List<object> values)
        {
            List<ColumnInfo> fieldColumns = new List<ColumnInfo>();
            List<object> fieldValues = new List<object>();
            this.GetPageValues(this.PersonnelTable, fieldColumns, fieldValues, true);
            if (this.TokenTable != this.PersonnelTable)
                this.GetPageValues(this.TokenTable, fieldColumns, fieldValues, true);
            for (int i = 0; i < fieldColumns.Count; i++)
            {
                object value = fieldValues[i];
                if (value == null || value is DBNull || value is byte[] || (value is string && ((string)value).Length == 0))
                    continue;
                columns.Add(fieldColumns[i]);
                values.Add(value);
            }
        }

        /// <summary>
        /// The people found: the list shows only them.
        /// </summary>
        private void OnSearchResult(List<ColumnInfo> columns, List<List<object>> rows)
        {
            HashSet<Guid> found = new HashSet<Guid>();
            foreach (List<object> row in rows)
            {
                Guid personnelID = AsGuid(Value(columns, row, "personnel_id"));
                if (personnelID != Guid.Empty)
                    found.Add(personnelID);
            }

            this.SearchResult = found;
            this.EndSearch();
            this.FillPersonnelGrid();
            this.ShowPerson(this.SelectedID(this.personnelGrid));
        }

        /// <summary>
        /// Ends search mode: the combo boxes lose "***".
        /// </summary>
        private void EndSearch()
        {
            this.Searching = false;
            foreach (TokenDataPage page in this.DataPages)
                page.SetSearchCombos(false);
        }

        /// <summary>
        /// Show All: the list shows everyone again.
        /// </summary>
        private void OnShowAll(object sender, EventArgs e)
        {
            this.SearchResult = null;
            this.FillPersonnelGrid();
            this.ShowPerson(this.SelectedID(this.personnelGrid));
        }

        /// <summary>
        /// The card asked for by View Card Record: its person and card are selected. A card that
        /// is not on record is offered for adding, with its number filled in.
        /// </summary>
        private void OnViewCardRecord(List<ColumnInfo> columns, List<List<object>> rows)
        {
            if (this.AddingPersonnel || this.EditingPersonnel || this.AddingToken || this.SavePending)
                return;
            if (this.Searching)
                this.EndSearch();

            if (rows.Count == 0)
            {
                this.OnAddPersonnel(this.ViewCardRecordColumns, this.ViewCardRecordValues);
                return;
            }

            Guid personnelID = AsGuid(Value(columns, rows[0], "personnel_id"));
            this.PendingTokenID = AsGuid(Value(columns, rows[0], "token_id"));
            if (personnelID == this.PersonnelID)
            {
                this.ChangeTokenSelection(this.PendingTokenID);
                return;
            }

            this.ChangePersonnelSelection(personnelID);
        }

        /// <summary>
        /// Add Card Range: one transaction adds a person with one card for every number of the
        /// range; the list is loaded again when it is done.
        /// </summary>
        private void OnAddCardRange(object sender, EventArgs e)
        {
            using (AddCardRangeForm form = new AddCardRangeForm())
            {
                if (form.ShowDialog(this.FindForm()) != DialogResult.OK)
                    return;
                this.AddCardRange(form.FirstCardNumber, form.LastCardNumber, form.SiteCode, form.CardFormat);
            }
        }

        /// <summary>
        /// Sends the transaction of a card range.
        /// </summary>
        private void AddCardRange(long first, long last, long siteCode, short cardFormat)
        {
            ISDatabase database = this.Session.Project.MainDatabase;
            List<ColumnInfo> personDefaults = new List<ColumnInfo>();
            List<object> personValues = new List<object>();
            List<ColumnInfo> tokenDefaults = new List<ColumnInfo>();
            List<object> tokenValues = new List<object>();
            foreach (ITokenManagementPage page in this.Pages())
            {
                if (this.IsMultiID)
                    page.GetDefaultValues(this.PersonnelTable, personDefaults, personValues);
                page.GetDefaultValues(this.TokenTable, tokenDefaults, tokenValues);
            }

            this.AddingCardRange = true;
            this.EnableControls(true);
            this.Session.DBStartTransaction("AddCardRange");
            for (long card = first; card <= last; card++)
            {
                Guid personnelID = Guid.NewGuid();
                if (this.IsMultiID)
                {
                    List<ColumnInfo> personColumns = new List<ColumnInfo> { new ColumnInfo("id", FieldType.Guid, 0, false, true, UpdateFlags.None) };
                    List<object> personRow = new List<object> { personnelID };
                    Merge(personColumns, personRow, personDefaults, personValues);
                    this.Session.DBAddRow(database.ID, "extra", this.PersonnelTable, personColumns, personRow);
                }

                List<ColumnInfo> tokenColumns = new List<ColumnInfo>
                {
                    new ColumnInfo("token_id", FieldType.Guid, 0, false, true, UpdateFlags.None),
                    new ColumnInfo("personnel_id", FieldType.Guid),
                    new ColumnInfo("card_number", FieldType.Int64),
                    new ColumnInfo("site_code", FieldType.Int64),
                    new ColumnInfo("card_format", FieldType.Int16),
                };
                List<object> tokenRow = new List<object> { Guid.NewGuid(), personnelID, card, siteCode, cardFormat };
                Merge(tokenColumns, tokenRow, tokenDefaults, tokenValues);
                this.Session.DBAddRow(database.ID, "extra", this.TokenTable, tokenColumns, tokenRow);
            }
            this.Session.DBTransactionComplete();
        }

        /// <summary>
        /// Adds the default columns (and values) not there yet, but for pictures.
        /// </summary>
        private static void Merge(List<ColumnInfo> columns, List<object> row, List<ColumnInfo> moreColumns, List<object> moreValues)
        {
            for (int i = 0; i < moreColumns.Count; i++)
            {
                // A picture has no default: it stays empty.
                if (IndexOf(columns, moreColumns[i].Name) < 0 && moreColumns[i].FieldType != FieldType.Json)
                {
                    columns.Add(moreColumns[i]);
                    row.Add(moreValues[i]);
                }
            }
        }

        /// <summary>
        /// Assign Access: access sets for every card of the selected people.
        /// </summary>
        private void OnAssignAccess(object sender, EventArgs e)
        {
            this.ChangeAccessRights(true);
        }

        /// <summary>
        /// Remove Access: access sets taken from every card of the selected people.
        /// </summary>
        private void OnRemoveAccess(object sender, EventArgs e)
        {
            this.ChangeAccessRights(false);
        }

        /// <summary>
        /// Asks AccessRightsForm for the sets, then for the cards of the selected people.
        /// </summary>
        private void ChangeAccessRights(bool assign)
        {
            List<Guid> personnel = new List<Guid>();
            foreach (DataGridViewRow row in this.personnelGrid.SelectedRows)
                personnel.Add((Guid)row.Tag);
            if (personnel.Count == 0)
                return;

            using (AccessRightsForm form = new AccessRightsForm(this.Session, assign))
            {
                if (form.ShowDialog(this.FindForm()) != DialogResult.OK || form.AssignedAccessSets == null || form.AssignedAccessSets.Count == 0)
                    return;
                this.PendingAccessSets = form.AssignedAccessSets;
                this.PendingAccessDownload = form.updatePanels.Checked;
            }

            this.PendingAssign = assign;
            this.PendingAccessPersonnel = personnel;
            this.Session.DBLoadRequest(this.Session.Project.MainDatabase.ID, "AccessRights", "extra", this.IsMultiID ? "MultiCard" : "SingleCard", new List<string> { "personnel_id", "token_id" }, null, null, DbOperation.All, 0, uint.MaxValue);
        }

        /// <summary>
        /// The cards of everyone: one transaction links (or unlinks) the chosen sets and the
        /// selected people's cards. A link is deleted before it is added, so one that exists
        /// does not fail the transaction.
        /// </summary>
        private void OnAccessRightsCards(List<ColumnInfo> columns, List<List<object>> rows)
        {
            if (this.PendingAccessSets == null)
                return;

            ISDatabase database = this.Session.Project.MainDatabase;
            this.Session.DBStartTransaction("AccessRights");
            foreach (List<object> row in rows)
            {
                Guid tokenID = AsGuid(Value(columns, row, "token_id"));
                if (tokenID == Guid.Empty || !this.PendingAccessPersonnel.Contains(AsGuid(Value(columns, row, "personnel_id"))))
                    continue;
                foreach (AccessSet accessSet in this.PendingAccessSets)
                {
                    List<ColumnInfo> linkColumns = new List<ColumnInfo>
                    {
                        new ColumnInfo("access_set_id", FieldType.Guid, 0, true, false, UpdateFlags.None),
                        new ColumnInfo("token_id", FieldType.Guid, 0, true, false, UpdateFlags.None),
                    };
                    List<object> linkValues = new List<object> { accessSet.ID, tokenID };
                    this.Session.DBDeleteRow(database.ID, "AccessSetsToTokens", linkColumns, linkValues);
                    if (this.PendingAssign)
                        this.Session.DBAddRow(database.ID, "AccessSetsToTokens", linkColumns, linkValues);
                }
            }
            this.Session.DBTransactionComplete();
            if (this.PendingAccessDownload)
            {
                foreach (AccessSet accessSet in this.PendingAccessSets)
                    this.Session.DownloadAssignedCards(accessSet.ID);
            }

            this.PendingAccessSets = null;
            this.PendingAccessPersonnel = null;
        }

        /// <summary>
        /// The end of this session's transactions (on the reading thread).
        /// </summary>
        private void OnDBTransactionResult(object sender, DBTransactionResultArgs args)
        {
            if (args.QueryID == SaveQueryID || args.QueryID == "AccessRights")
                this.BeginInvoke(new QueryDelegate(this.OnTransactionDone), args.QueryID);
        }

        /// <summary>
        /// A database error of this session (on the reading thread).
        /// </summary>
        private void OnDBError(object sender, DBErrorArgs args)
        {
            if (args.QueryID == SaveQueryID)
                this.BeginInvoke(new QueryDelegate(this.OnSaveFailed), args.QueryID);
        }

        /// <summary>
        /// A save failed: the edit stays open.
        /// </summary>
        private void OnSaveFailed(string queryID)
        {
            this.SavePending = false;
            this.EnableControls(true);
        }

        /// <summary>
        /// A save that did not fail ends the add or edit, and the saved person is shown; after
        /// access rights changed, the access page shows the card's sets again.
        /// </summary>
        private void OnTransactionDone(string queryID)
        {
            if (queryID == "AccessRights")
            {
                if (!this.InMode && this.TokenAccessPage != null)
                    this.TokenAccessPage.OnTokenSelection(this.PersonnelID, this.TokenID);
                return;
            }

            if (!this.SavePending)
                return;

            this.SavePending = false;
            this.AddingPersonnel = false;
            this.EditingPersonnel = false;
            this.AddingToken = false;
            Guid personnelID = this.SelectedID(this.personnelGrid);
            if (this.PendingPersonnelID != Guid.Empty && this.personRows.ContainsKey(this.PendingPersonnelID))
            {
                personnelID = this.PendingPersonnelID;
                this.PendingPersonnelID = Guid.Empty;
                this.SelectRow(this.personnelGrid, personnelID);
            }
            this.ShowPerson(personnelID);
        }

        /// <summary>
        /// The ID (Tag) of a grid's current row, or Guid.Empty.
        /// </summary>
        private Guid SelectedID(DataGridView grid)
        {
            if (grid.CurrentRow != null && grid.CurrentRow.Selected && grid.CurrentRow.Tag is Guid)
                return (Guid)grid.CurrentRow.Tag;
            if (grid.SelectedRows.Count > 0 && grid.SelectedRows[0].Tag is Guid)
                return (Guid)grid.SelectedRows[0].Tag;
            return Guid.Empty;
        }

        /// <summary>
        /// Makes the row with that ID the grid's only selected and current row.
        /// </summary>
        private void SelectRow(DataGridView grid, Guid id)
        {
            DataGridViewRow row = FindRow(grid, id);
            if (row == null)
                return;
            bool filling = this.Filling;
            this.Filling = true;
            grid.ClearSelection();
            if (grid.Columns.Count > 0)
                grid.CurrentCell = row.Cells[0];
            row.Selected = true;
            this.Filling = filling;
        }

        /// <summary>
        /// The grid row with that ID (Tag), or null.
        /// </summary>
        private static DataGridViewRow FindRow(DataGridView grid, Guid id)
        {
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Tag is Guid && (Guid)row.Tag == id)
                    return row;
            return null;
        }

        /// <summary>
        /// The index of a column, or -1.
        /// </summary>
        private static int IndexOf(List<ColumnInfo> columns, string name)
        {
            for (int i = 0; i < columns.Count; i++)
                if (columns[i] != null && columns[i].Name == name)
                    return i;
            return -1;
        }

        /// <summary>
        /// A row's value of a column, or null.
        /// </summary>
        private static object Value(List<ColumnInfo> columns, List<object> row, string name)
        {
            int index = IndexOf(columns, name);
            return index >= 0 && index < row.Count ? row[index] : null;
        }

        /// <summary>
        /// A value as a Guid (Guid.Empty for none).
        /// </summary>
        private static Guid AsGuid(object value)
        {
            if (value is Guid)
                return (Guid)value;
            Guid guid;
            return value is string && Guid.TryParse((string)value, out guid) ? guid : Guid.Empty;
        }

        /// <summary>
        /// A button of the button panel.
        /// </summary>
        private Button AddButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Name = text.Replace(" ", string.Empty) + "Button";
            button.Size = new Size(100, 23);
            button.Click += click;
            this.buttonPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// A read-only list grid.
        /// </summary>
        private static DataGridView CreateGrid(string name, bool multiSelect)
        {
            DataGridView grid = new DataGridView();
            grid.Name = name;
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.ReadOnly = true;
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
            grid.MultiSelect = multiSelect;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            return grid;
        }

        /// <summary>
        /// Gives the list its width once the tab has its size.
        /// </summary>
        private void OnSplitSizeChanged(object sender, EventArgs e)
        {
            if (this.splitContainer.Width > 700)
            {
                this.splitContainer.SizeChanged -= new EventHandler(this.OnSplitSizeChanged);
                this.splitContainer.SplitterDistance = 360;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Text = "Tokens";
            this.Name = "TokensTab";

            this.personnelLabel = new Label { Text = "Personnel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.BottomLeft };
            this.personnelGrid = CreateGrid("personnelGrid", true);
            this.personnelGrid.SelectionChanged += new EventHandler(this.OnPersonnelSelectionChanged);
            this.tokensLabel = new Label { Text = "Cards", Dock = DockStyle.Fill, TextAlign = ContentAlignment.BottomLeft };
            this.tokenGrid = CreateGrid("tokenGrid", false);
            this.tokenGrid.SelectionChanged += new EventHandler(this.OnTokenSelectionChanged);

            this.buttonPanel = new FlowLayoutPanel();
            this.buttonPanel.Dock = DockStyle.Fill;
            this.addPersonnelButton = this.AddButton("Add Personnel", this.OnAddPersonnelClick);
            this.addTokenButton = this.AddButton("Add Card", this.OnAddToken);
            this.editButton = this.AddButton("Edit", this.OnEdit);
            this.saveButton = this.AddButton("Save", this.OnSave);
            this.cancelButton = this.AddButton("Cancel", this.OnCancel);
            this.deleteButton = this.AddButton("Delete", this.OnDelete);
            this.deleteTokenButton = this.AddButton("Delete Card", this.OnDeleteToken);
            this.searchButton = this.AddButton("Search", this.OnSearch);
            this.showAllButton = this.AddButton("Show All", this.OnShowAll);
            this.addCardRangeButton = this.AddButton("Add Card Range", this.OnAddCardRange);
            this.assignAccessButton = this.AddButton("Assign Access", this.OnAssignAccess);
            this.removeAccessButton = this.AddButton("Remove Access", this.OnRemoveAccess);

            TableLayoutPanel listLayout = new TableLayoutPanel();
            listLayout.Dock = DockStyle.Fill;
            listLayout.ColumnCount = 1;
            listLayout.RowCount = 5;
            listLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            listLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 65));
            listLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            listLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 35));
            listLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 180));
            listLayout.Controls.Add(this.personnelLabel, 0, 0);
            listLayout.Controls.Add(this.personnelGrid, 0, 1);
            listLayout.Controls.Add(this.tokensLabel, 0, 2);
            listLayout.Controls.Add(this.tokenGrid, 0, 3);
            listLayout.Controls.Add(this.buttonPanel, 0, 4);

            this.PageTabControl = new TabControl();
            this.PageTabControl.Name = "PageTabControl";
            this.PageTabControl.Dock = DockStyle.Fill;

            this.splitContainer = new SplitContainer();
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.SizeChanged += new EventHandler(this.OnSplitSizeChanged);
            this.splitContainer.Panel1.Controls.Add(listLayout);
            this.splitContainer.Panel2.Controls.Add(this.PageTabControl);
            this.Controls.Add(this.splitContainer);
            this.ResumeLayout(false);
        }
    }
}
