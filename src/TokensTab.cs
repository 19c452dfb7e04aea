using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// The "Tokens" tab of the access management view: the personnel and token list and the
    /// token pages (data, access, activity, badge, ...) in a tab control of their own.
    /// </summary>
    public class TokensTab : TabPage, IAccessManagementPage
    {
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
            this.Text = "Tokens";
            this.PageTabControl = new TabControl();
            this.PageTabControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.PageTabControl);
        }

        /// <summary>
        /// Called at every logon with the new session.
        /// </summary>
        public void Init(ISDesignView designView, SessionInfo session)
        {
            this.DesignView = designView;
            this.Session = session;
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
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a row added to a personnel or token table.
        /// </summary>
        public void RowAdded(string table, List<ColumnInfo> columns, List<object> row)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a row updated in a personnel or token table.
        /// </summary>
        public void RowUpdated(string table, List<ColumnInfo> columns, List<object> row)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a row deleted from a personnel or token table.
        /// </summary>
        public void RowDeleted(string table, List<ColumnInfo> columns, List<object> row)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects a person in the list.
        /// </summary>
        public void ChangePersonnelSelection(Guid personnelID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects a token in the list.
        /// </summary>
        public void ChangeTokenSelection(Guid tokenID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Enables the controls; true enables all the buttons.
        /// </summary>
        public void EnableControls(bool enableAll)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reloads the whole personnel list.
        /// </summary>
        public void RequestPersonnelList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads the selected person's record into the pages.
        /// </summary>
        public void OnPersonnelSelectionChanged(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts adding a person, with the given columns (e.g. a card just read) filled in.
        /// </summary>
        public void OnAddPersonnel(ColumnInfo[] columns, object[] values)
        {
            throw new NotImplementedException();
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
    }
}
