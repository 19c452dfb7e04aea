/*
 * Runs the access management screen. It is a docked tab control with a tokens tab that is always
 * present, plus holidays/time zones and access sets tabs that appear according to the user's view
 * options. Init stores the session references, builds the tabs, subscribes to the session's node,
 * database and activity events, and requests the access set table and the access set to access
 * entry table. Replies to those requests fill the AccessSets cache, merged by set ID, and push
 * each cached set to the access sets tab and the token access page. Later row events keep that
 * cache and the tabs in step. Personnel and card rows are queued to the tokens tab through
 * BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using System.Drawing.Drawing2D;

using CaldaVan.CommonUtil;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
	/// <summary>
	/// Summary description for AccessManagementView.
	/// </summary>
	public class ISAccessManagementView : Panel, IClientView
	{
        /// <summary>
        /// Holds designer components; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Session, live view and design view are set through their properties in Init, and the
        /// handlers below read them through those properties.
        /// </summary>
        SessionInfo   m_session;
        ISLiveView    m_liveView;
        ISDesignView  m_designView;

        public SessionInfo Session
        {
            get { return m_session; }
            set { m_session = value; }
        }

        /// <summary>Reference to design view.</summary>
        public ISDesignView DesignView
        {
            get { return m_designView; }
            set { m_designView = value; }
        }

        /// <summary>Reference to live view.</summary>
        public ISLiveView LiveView
        {
            get { return m_liveView; }
            set { m_liveView = value; }
        }

        /// <summary>Get and set the debug message event handler.</summary>
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        /// <summary>The tab control.</summary>
        public TabControl TabControl { get; private set; }

        /// <summary>The tokens tab.</summary>
        public TokensTab TokensTab { get; private set; }

        /// <summary>The holidays+time zones tab.</summary>
        public HolidaysAndTimeZonesTab HolidaysAndTimeZonesTab { get; private set; }

        /// <summary>The access sets tab.</summary>
        public AccessSetsTab AccessSetsTab { get; private set; }

        /// <summary>The access sets cache.</summary>
        public List<AccessSet> AccessSets { get; private set; }

        /// <summary>The project's main database.</summary>
        public ISDatabase Database { get; set; }

        /// <summary>
        /// Hides the inherited Visible with a plain wrapper that reads and writes base.Visible, so
        /// getting or setting it behaves exactly like the base property.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
		public ISAccessManagementView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Initialize the ISAccessManagementView.
        /// </summary>
        /// <param name="session">Reference to session.</param>
        /// <param name="liveView">Reference to live view.</param>
        /// <param name="designView">Reference to design view.</param>
        /// <param name="outputDebugHandler">Event handler for debug log messages.</param>
        public void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            // Every handler and load request below depends on these references, so Init must run
            // before the view receives any session events.
            Session      = session;
            DesignView   = designView;
            LiveView     = liveView;
            OutputDebugHandler = outputDebugHandler;
            // All load requests and the card lookup in OnViewCardRecord target this database ID.
            Database     = Session.Project.MainDatabase;
            AccessSets   = new List<AccessSet>();

            // The tab control and its pages are created only on the first Init; later calls reuse
            // the same control and keep the tokens tab at index 0.
            if(TabControl == null)
            {
                TabControl = new TabControl();
                TabControl.Dock = DockStyle.Fill;
                Controls.Add(TabControl);

                // Each tab is built with the session and debug handler; the assignment inside the
                // call keeps the property pointing at the instance that was added.
                TabControl.Controls.Add(TokensTab = new TokensTab(session, outputDebugHandler));
                TabControl.Controls.Add(HolidaysAndTimeZonesTab = new HolidaysAndTimeZonesTab(session, outputDebugHandler));
                TabControl.Controls.Add(AccessSetsTab = new AccessSetsTab(session, outputDebugHandler));
            }

            // Remove all tab pages except the tokens tab
            while(TabControl.Controls.Count > 1)
                TabControl.Controls.Remove(TabControl.Controls[1]);

            // Only add the tabs the user has permission for
            if(Session.User.GetViewOption(UserViewOptions.Holidays) || Session.User.GetViewOption(UserViewOptions.TimeZones))
                TabControl.Controls.Add(HolidaysAndTimeZonesTab = new HolidaysAndTimeZonesTab(session, outputDebugHandler));
            // The holidays tab above is added when either the Holidays or the TimeZones option is
            // set, while the access sets tab needs its own option, so a user can see one without
            // the other.
            if(Session.User.GetViewOption(UserViewOptions.AccessSets))
                TabControl.Controls.Add(AccessSetsTab = new AccessSetsTab(session, outputDebugHandler));

            // Initialise the tabs
            foreach(IAccessManagementPage page in TabControl.Controls)
                page.Init(DesignView, Session);

            // Subscribe for node change events
            Session.NodeAdded   += OnNodeAdded;
            // Session.Refresh goes to the same handler as NodeChanged, so a refresh reaches every
            // page as a node change.
            Session.NodeChanged += OnNodeChanged;
            Session.NodeDeleting += OnNodeDeleting;
            Session.NodeDeleted += OnNodeDeleted;
            Session.Refresh     += OnNodeChanged;

            // The database events deliver the replies to the load requests below and to later
            // edits; OnDBTableData and the row handlers route them by table name.
            Session.DBTableData         += OnDBTableData;
            Session.DBRowAdded          += OnDBRowAdded;
            Session.DBRowUpdated        += OnDBRowUpdated;
            Session.DBRowDeleted        += OnDBRowDeleted;
            Session.DBTransactionResult += OnDBTransactionResult;
            Session.DBError             += OnDBError;
            // Activity messages are passed to the token activity page only when that page exists,
            // see OnActivity.
            Session.Activity            += OnActivity;

            // Request the access sets database
            AccessSets = new List<AccessSet>();

            // All access sets
            Session.DBLoadRequest(Database.ID, "extra", "AllAccessSet", new List<string>()
            {
                "id","name","user_level","notes",
                "download_required",
            }, null, null, DbOperation.All, 0, uint.MaxValue);

            // All access set - access entry relationships
            Session.DBLoadRequest(Database.ID, "AccessSetsToAccessEntries", new List<string>()
            {
                "access_set_id","access_entry_id",
            }, null, null, DbOperation.All, 0, uint.MaxValue);
        }

        /// <summary>
        /// Check whether this view will allow the change to a different view.
        /// </summary>
        /// <returns>true if the change is allowed, otherwise false</returns>
        public bool ViewChangeAllowed()
        {
            // Any of the three tokens tab modes (adding personnel, editing personnel, adding a
            // token) blocks the switch until the user saves or cancels.
            if(TokensTab != null)
            {
                // Check if we're editing personnel details
                if(TokensTab.AddingPersonnel || TokensTab.EditingPersonnel || TokensTab.AddingToken)
                {
                    // The message box is owned by the main form so it stays in front of it;
                    // returning false makes the caller keep this view active.
                    MessageBox.Show(DesktopClientForm.MainForm, "Please save or cancel your changes first.");
                    return false;
                }
            }

            // An open access set form counts as an unsaved edit; any count above zero blocks the
            // switch.
            if(AccessSetsTab != null)
            {
                // Check if we're editing an access set
                if(AccessSetsTab.AccessSetForms.Count > 0)
                {
                    MessageBox.Show(DesktopClientForm.MainForm, "Please save or cancel your changes first.");
                    return false;
                }
            }

            // Reached only when neither tab has unsaved work, including when a tab was never
            // created.
            return true;
        }

        /// <summary>
        /// The foreach casts each tab page to IAccessManagementPage, so every page added to the tab
        /// control must implement that interface or the loop throws.
        /// </summary>
        public void OnLogoff()
        {
            // Forward the call to each tab page
            if(TabControl != null)
                foreach(IAccessManagementPage page in TabControl.TabPages)
                    page.OnLogoff();
        }

        /// <summary>
        /// Called when a new Node is added.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args">RefreshArgs.</param>
        public void OnNodeAdded(object sender, RefreshArgs args)
        {
            // A node that cannot be found still reaches the pages; only a node that is found and
            // that the user may not access is kept from them.
            ISObject obj = Session.Project.FindNodeByID(args.ObjectID);
            if(obj != null && !Session.HasAccess(obj))
                return;

            // Pages receive only the object ID and look the node up themselves.
            foreach(IAccessManagementPage page in TabControl.TabPages)
                page.OnNodeAdded(args.ObjectID);
        }

        /// <summary>
        /// Called when a Node is renamed or changed in some way.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args">RefreshArgs.</param>
        public void OnNodeChanged(object sender, RefreshArgs args)
        {
            // The sender and full arguments are passed through unchanged, unlike the added,
            // deleting and deleted handlers, which pass only the ID.
            foreach(IAccessManagementPage page in TabControl.TabPages)
                page.OnNodeChanged(sender, args);
        }

        /// <summary>
        /// Called when a Node is about to be deleted.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">RefreshArgs</param>
        public void OnNodeDeleting(object sender, RefreshArgs args)
        {
            // Pages are told first, while the node still exists in the project, so they can still
            // look it up.
            foreach(IAccessManagementPage page in TabControl.TabPages)
                page.OnNodeDeleting(args.ObjectID);

            // Looked up before deletion so IsChildOf can test whether each access entry sits
            // beneath the node being removed.
            ISObject node = Session.Project.FindNodeByID(args.ObjectID);
            foreach(AccessSet accessSet in AccessSets)
            {
                // The index advances only when nothing is removed, because RemoveAt shifts later
                // entries down. For entries [A, B, C] with B removed at i = 1, C moves to index 1
                // and is tested next.
                for(int i = 0; i < accessSet.AccessEntries.Count; )
                {
                    if(accessSet.AccessEntries[i].ID == args.ObjectID || accessSet.AccessEntries[i].IsChildOf(node))
                    {
                        // A node in this access set is being deleted
                        accessSet.AccessEntries.RemoveAt(i);
                        // Update the controls that display access sets
                        if(TabControl.TabPages.Contains(this.AccessSetsTab))
                            this.AccessSetsTab.AccessSetUpdated(accessSet);
                        // The token access page is refreshed whether or not the access sets tab is
                        // shown, once for each removed entry.
                        this.TokensTab.TokenAccessPage.AccessSetUpdated(accessSet);
                    }
                    else
                        i++;
                }
            }
        }

        /// <summary>
        /// Called when a Node is deleted.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args">RefreshArgs.</param>
        public void OnNodeDeleted(object sender, RefreshArgs args)
        {
            foreach(IAccessManagementPage page in TabControl.TabPages)
                page.OnNodeDeleted(args.ObjectID);
        }

        /// <summary>
        /// Create an access set from a database row.
        /// </summary>
        /// <param name="columns">List of column definitions.</param>
        /// <param name="values">List of column values.</param>
        /// <returns>A new access set object populated with the specified values.</returns>
        public AccessSet AccessSetFromRow(List<ColumnInfo> columns, List<object> values)
        {
            // Columns are matched by name, not position, so a row holding only some columns leaves
            // the other fields at their defaults. The update handler relies on this when it copies
            // a partial row.
            AccessSet accessSet = new AccessSet();
            // Unknown column names fall through the switch and are ignored.
            for(int i = 0; i < columns.Count; i++)
            {
                switch(columns[i].Name)
                {
                    case "id":                  accessSet.ID   = (Guid)values[i]; break;
                    case "name":                accessSet.Name = values[i] as string; break;
                    // The boxed value is an int, and unboxing must use the exact boxed type, so it
                    // is unboxed to int and then converted to uint. The user level is null when
                    // the node is missing or is not an ISUserLevel.
                    case "user_level":          accessSet.UserLevel = Session.Project.FindNodeByID((uint)(int)values[i]) as ISUserLevel; break;
                    case "notes":               accessSet.Notes = values[i] as string; break;
                    case "download_required":   accessSet.DownloadRequired = (bool)values[i]; break;
                }
            }
            return accessSet;
        }

        /// <summary>
        /// Create an access set / access entry relationship from a database row.
        /// </summary>
        /// <param name="columns">List of column definitions.</param>
        /// <param name="values">List of column values.</param>
        public void AccessSetToAccessEntryFromRow(List<ColumnInfo> columns, List<object> values, out Guid accessSetID, out uint accessEntryID)
        {
            // Default values
            accessSetID = System.Guid.Empty;
            // If a column is absent, the matching out value stays Guid.Empty or 0, and callers
            // then find no matching set or node.
            accessEntryID = 0;

            for(int i = 0; i < columns.Count; i++)
            {
                switch(columns[i].Name)
                {
                    case "access_set_id":       accessSetID   = (Guid)values[i]; break;
                    // The entry ID is unboxed as int before conversion to uint, for the same
                    // reason as the user level in AccessSetFromRow.
                    case "access_entry_id":     accessEntryID = (uint)(int)values[i]; break;
                }
            }
        }

        /// <summary>
        /// Called when a table is returned from a load request or query.
        /// </summary>
        /// <param name="sender">The object that called this event.</param>
        /// <param name="args">Table data</param>
        public void OnDBTableData(object sender, DBTableArgs args)
        {
            // Tables are told apart by name; a table not listed here is ignored.
            switch(args.Table)
            {
                case "AllAccessSet":
                    // Fill in the access sets cache, we just need the basic data now.  Once we have
                    // this and the access sets and entries, then we can update the display
                    for(int r = 0; r < args.Rows.Count; r++)
                    {
                        // A set that is already cached keeps its AccessEntries, since only the
                        // scalar fields are copied onto it. This lets the set rows and the
                        // relationship rows arrive in either order.
                        AccessSet accessSet = AccessSetFromRow(args.Columns, args.Rows[r]);
                        bool found = false;
                        foreach(AccessSet cachedSet in AccessSets)
                        {
                            if(cachedSet.ID == accessSet.ID)
                            {
                                cachedSet.Name = accessSet.Name;
                                cachedSet.UserLevel = accessSet.UserLevel;
                                cachedSet.Notes = accessSet.Notes;
                                cachedSet.DownloadRequired = accessSet.DownloadRequired;
                                found = true;
                                break;
                            }
                        }
                        // Sets not seen before are appended with empty entry lists, to be filled
                        // by the relationship rows.
                        if(!found)
                            AccessSets.Add(accessSet);
                    }
                    break;

                case "AccessSetsToAccessEntries":
                    // Fill in the access sets cache, we just need the basic data now.  Once we have
                    // this and the access sets and entries, then we can update the display
                    for(int r = 0; r < args.Rows.Count; r++)
                    {
                        // Each row links one access set GUID to one project node ID.
                        Guid accessSetID;
                        uint accessEntryID;
                        AccessSetToAccessEntryFromRow(args.Columns, args.Rows[r], out accessSetID, out accessEntryID);
                        // Rows whose node is not in the project are dropped, so the cache holds
                        // only nodes that exist.
                        ISObject node = Session.Project.FindNodeByID(accessEntryID);
                        if(node != null)
                        {
                            bool found = false;
                            foreach(AccessSet cachedSet in AccessSets)
                            {
                                if(cachedSet.ID == accessSetID)
                                {
                                    cachedSet.AccessEntries.Add(node);
                                    found = true;
                                    break;
                                }
                            }
                            if(!found)
                            {
                                // If a relationship row arrives before its set row, a placeholder
                                // with the set ID is cached. When the AllAccessSet row later
                                // arrives, it matches by ID and replaces the name and other
                                // fields.
                                AccessSet placeholderSet = new AccessSet();
                                placeholderSet.ID = accessSetID;
                                placeholderSet.Name = "<unknown>";
                                placeholderSet.AccessEntries.Add(node);
                                AccessSets.Add(placeholderSet);
                            }
                        }
                    }

                    // Update the UI
                    foreach(AccessSet cachedSet in AccessSets)
                    {
                        // The display is refreshed only after the relationship table arrives, so
                        // every cached set is pushed with its entries. The access sets tab is
                        // updated only if it is one of the shown pages.
                        if(TabControl.TabPages.Contains(AccessSetsTab))
                            AccessSetsTab.AccessSetUpdated(cachedSet);
                        if(TokensTab.TokenAccessPage != null)
                            TokensTab.TokenAccessPage.AccessSetUpdated(cachedSet);
                    }
                    break;

                // Token access rows are queued to the token access page's own thread via
                // BeginInvoke, and only when that page exists.
                case "AccessSetsToTokens":
                    // Update the token access page
                    if(TokensTab.TokenAccessPage != null)
                        TokensTab.TokenAccessPage.BeginInvoke(new TokenAccessPage.OnRefreshDelegate(TokensTab.TokenAccessPage.OnRefresh), args.Table, args.Columns, args.Rows);
                    break;

                // These tables are queued to the tokens tab with the query ID, which lets the tab
                // tell the ViewCardRecord lookup apart from its own requests.
                case "AllPersonnel":
                case "CardToken":
                case "SingleCard":
                case "MultiCard":
                case "Activity":
                    // Update the page
                    TokensTab.BeginInvoke(new TokensTab.OnRefreshDelegate(TokensTab.OnRefresh), args.QueryID, args.Table, args.Columns, args.Rows);
                    break;
            }
        }

        /// <summary>
        /// Routes a single inserted row by table name; tables not listed are ignored.
        /// </summary>
        public void OnDBRowAdded(object sender, DBRowArgs args)
        {
            switch(args.Table)
            {
                case "AllAccessSet":
                    {
                        // A new set row is appended without an ID check, then added to the shown
                        // access sets tab and the token access page.
                        AccessSet accessSet = AccessSetFromRow(args.Columns, args.Values);
                        AccessSets.Add(accessSet);
                        if(TabControl.TabPages.Contains(this.AccessSetsTab))
                            AccessSetsTab.AccessSetAdded(accessSet);
                        this.TokensTab.TokenAccessPage.AccessSetAdded(accessSet);
                    }
                    break;

                case "AllPersonnel":
                    TokensTab.BeginInvoke(new TokensTab.RowAddedDelegate(TokensTab.RowAdded), args.Table, args.Columns, args.Values);
                    // Only rows this session added move the selection; rows added by other
                    // sessions just appear in the list.
                    if(args.SessionID == Session.SessionID)
                    {
                        // The new row's "id" column holds the personnel GUID, and the tokens tab
                        // selects that person once the queued RowAdded has run.
                        for(int c = 0; c < args.Columns.Count; c++)
                        {
                            if(args.Columns[c].Name == "id")
                            {
                                TokensTab.BeginInvoke(new TokensTab.ChangePersonnelSelectionDelegate(TokensTab.ChangePersonnelSelection), (Guid)args.Values[c]);
                                break;
                            }
                        }
                    }
                    break;

                case "CardToken":
                    TokensTab.BeginInvoke(new TokensTab.RowAddedDelegate(TokensTab.RowAdded), args.Table, args.Columns, args.Values);
                    if(args.SessionID == Session.SessionID)
                    {
                        for(int c = 0; c < args.Columns.Count; c++)
                        {
                            // For a card token the selection uses the "token_id" column instead.
                            if(args.Columns[c].Name == "token_id")
                            {
                                TokensTab.BeginInvoke(new TokensTab.ChangeTokenSelectionDelegate(TokensTab.ChangeTokenSelection), (Guid)args.Values[c]);
                                break;
                            }
                        }
                    }
                    break;

                case "SingleCard":
                    // A single card created by this session's AddCardRange query is skipped,
                    // because OnDBTransactionResult reloads the whole personnel list for that
                    // query. Rows from other sessions or other queries are still shown.
                    if(args.QueryID != "AddCardRange" || args.SessionID != Session.SessionID)
                    {
                        TokensTab.BeginInvoke(new TokensTab.RowAddedDelegate(TokensTab.RowAdded), args.Table, args.Columns, args.Values);
                        // Cards added inside a transaction do not move the selection; a standalone
                        // card added by this session selects its owner through "personnel_id".
                        if(args.SessionID == Session.SessionID && !args.Transaction)
                        {
                            for(int c = 0; c < args.Columns.Count; c++)
                            {
                                if(args.Columns[c].Name == "personnel_id")
                                {
                                    TokensTab.BeginInvoke(new TokensTab.ChangePersonnelSelectionDelegate(TokensTab.ChangePersonnelSelection), (Guid)args.Values[c]);
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case "AccessSetsToTokens":
                    // Queued via BeginInvoke to the token access page, which adds the access link
                    // itself.
                    TokensTab.TokenAccessPage.BeginInvoke(new TokenAccessPage.AccessAddedDelegate(TokensTab.TokenAccessPage.AccessAdded), args.Table, args.Columns, args.Values);
                    break;

                case "AccessSetsToAccessEntries":
                    {
                        Guid accessSetID;
                        uint accessEntryID;
                        AccessSetToAccessEntryFromRow(args.Columns, args.Values, out accessSetID, out accessEntryID);
                        // A relationship whose node is missing from the project is ignored, the
                        // same rule OnDBTableData applies.
                        ISObject node = Session.Project.FindNodeByID(accessEntryID);
                        if(node != null)
                        {
                            // Only the first set with a matching ID receives the node; a set not
                            // yet cached gets nothing, unlike the placeholder path in
                            // OnDBTableData.
                            foreach(AccessSet accessSet in AccessSets)
                            {
                                if(accessSet.ID == accessSetID)
                                {
                                    accessSet.AccessEntries.Add(node);
                                    if(TabControl.TabPages.Contains(AccessSetsTab))
                                        AccessSetsTab.AccessSetUpdated(accessSet);
                                    this.TokensTab.TokenAccessPage.AccessSetUpdated(accessSet);
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates a cached access set in place or forwards token rows to the tokens tab; other
        /// tables are ignored.
        /// </summary>
        public void OnDBRowUpdated(object sender, DBRowArgs args)
        {
            switch(args.Table)
            {
                case "AllAccessSet":
                    {
                        // The parsed set is only a carrier for the new values; the cached object
                        // is the one that is kept and shown.
                        AccessSet accessSet = AccessSetFromRow(args.Columns, args.Values);
                        foreach(AccessSet cachedSet in AccessSets)
                        {
                            if(cachedSet.ID == accessSet.ID)
                            {
                                // Check if this is an external update
                                if(args.Columns.Count > 3)
                                {
                                    // A row of three or fewer columns changes only
                                    // DownloadRequired, so the other fields would be defaults here
                                    // and are not copied.
                                    cachedSet.Name = accessSet.Name;
                                    cachedSet.UserLevel = accessSet.UserLevel;
                                    cachedSet.Notes = accessSet.Notes;
                                }
                                cachedSet.DownloadRequired = accessSet.DownloadRequired;
                                if(TabControl.TabPages.Contains(AccessSetsTab))
                                    AccessSetsTab.AccessSetUpdated(cachedSet);
                                this.TokensTab.TokenAccessPage.AccessSetUpdated(cachedSet);
                            }
                        }
                        break;
                    }

                case "SingleCard":
                case "CardToken":
                case "AllPersonnel":
                    // Token and personnel row updates are queued to the tokens tab with the full
                    // row.
                    TokensTab.BeginInvoke(new TokensTab.RowUpdatedDelegate(TokensTab.RowUpdated), args.Table, args.Columns, args.Values);
                    break;
            }
        }

        /// <summary>
        /// Removes a deleted access set or relationship from the cache and tabs, or forwards token
        /// rows to the tokens tab.
        /// </summary>
        public void OnDBRowDeleted(object sender, DBRowArgs args)
        {
            switch(args.Table)
            {
                case "AllAccessSet":
                    {
                        // The deleted row is parsed only for its ID, which the tabs and the cache
                        // lookup match on.
                        AccessSet accessSet = AccessSetFromRow(args.Columns, args.Values);
                        if(TabControl.TabPages.Contains(AccessSetsTab))
                            AccessSetsTab.AccessSetDeleted(accessSet);
                        this.TokensTab.TokenAccessPage.AccessSetDeleted(accessSet);
                        foreach(AccessSet cachedSet in AccessSets)
                        {
                            if(cachedSet.ID == accessSet.ID)
                            {
                                // Removing from the list while iterating over it is valid here
                                // only because the loop breaks at once, before the enumerator
                                // moves again.
                                AccessSets.Remove(cachedSet);
                                break;
                            }
                        }
                    }
                    break;

                case "AllPersonnel":
                case "CardToken":
                case "SingleCard":
                    TokensTab.BeginInvoke(new TokensTab.RowDeletedDelegate(TokensTab.RowDeleted), args.Table, args.Columns, args.Values);
                    break;

                case "AccessSetsToTokens":
                    TokensTab.TokenAccessPage.BeginInvoke(new TokenAccessPage.AccessRemovedDelegate(TokensTab.TokenAccessPage.AccessRemoved), args.Table, args.Columns, args.Values);
                    break;

                case "AccessSetsToAccessEntries":
                    {
                        Guid accessSetID;
                        uint accessEntryID;
                        // Matching uses the set GUID and the node ID from the row, so the node
                        // need not still exist in the project.
                        AccessSetToAccessEntryFromRow(args.Columns, args.Values, out accessSetID, out accessEntryID);
                        foreach(AccessSet accessSet in AccessSets)
                        {
                            if(accessSet.ID == accessSetID)
                            {
                                foreach(ISObject obj in accessSet.AccessEntries)
                                {
                                    if(obj.ID == accessEntryID)
                                    {
                                        // Same pattern as above: the break right after Remove
                                        // keeps the enumerator from moving over a changed list.
                                        accessSet.AccessEntries.Remove(obj);
                                        break;
                                    }
                                }
                                // Both displays are refreshed even if no entry matched, so they
                                // stay in step with the cached set.
                                if(TabControl.TabPages.Contains(AccessSetsTab))
                                    AccessSetsTab.AccessSetUpdated(accessSet);
                                this.TokensTab.TokenAccessPage.AccessSetUpdated(accessSet);
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Errors for AddCardRange are left out here; that query is handled as a whole in
        /// OnDBTransactionResult.
        /// </summary>
        public void OnDBError(object sender, DBErrorArgs args)
        {
            // Special case for adding a card range
            if(args.QueryID == "AddCardRange")
                return;

            // Controls are re-enabled only when the tokens tab is in an add or edit mode, so the
            // user can retry or cancel after a failed save.
            if(TokensTab.EditingPersonnel || TokensTab.AddingPersonnel || TokensTab.AddingToken)
            {
                // 'true' means to enable all the buttons
                TokensTab.BeginInvoke(new TokensTab.EnableControlsDelegate(TokensTab.EnableControls), true);
            }
        }

        /// <summary>
        /// Only the AddCardRange transaction is handled; other transaction results are ignored
        /// here.
        /// </summary>
        public void OnDBTransactionResult(object sender, DBTransactionResultArgs args)
        {
            if(args.QueryID == "AddCardRange")
            {
                // Load all the personnel again, since we don't know which card was created
                TokensTab.RequestPersonnelList();
            }
        }

        /// <summary>
        /// Only card reads reach the activity page, and only while the tokens tab shows that page.
        /// </summary>
        public void OnActivity(object sender, MessageArgs args)
        {
            if(args.Message is CardReadMessage && TokensTab.HasPage(TokensTab.TokenActivityPage))
            {
                TokensTab.TokenActivityPage.OnActivity(sender, args);
            }
        }

        /// <summary>
        /// Opens the tokens tab on the card named in an alarm and asks the database for the owning
        /// personnel and token IDs.
        /// </summary>
        public void OnViewCardRecord(AlarmData alarm)
        {
            Int64 card;
            Int64 code;
            Int16 format;

            // ParseCard yields the card number, site code and format; zero code or format means
            // that value is not used in the search.
            alarm.ParseCard(out card, out code, out format);
            
            ColumnInfo[] columns = null;
            object[] values = null;

            // The search narrows as the parsed card gives more values. For example, card 1234 with
            // code 0 and format 0 searches on card_number only. The same card with code 56 and
            // format 0 adds site_code. With any nonzero format, card_format is added as a third
            // filter.
            if(code == 0 && format == 0)
            {
                columns = new ColumnInfo[]
                {
                    new ColumnInfo("card_number", FieldType.UInt64),
                };
                
                values = new object[]
                {
                    card,
                };
            }
            else if(format == 0)
            {
                columns = new ColumnInfo[]
                {
                    new ColumnInfo("card_number", FieldType.UInt64),
                    new ColumnInfo("site_code", FieldType.UInt64),
                };

                values = new object[]
                {
                    card,
                    code,
                };
            }
            else
            {
                columns = new ColumnInfo[]
                {
                    new ColumnInfo("card_number", FieldType.UInt64),
                    new ColumnInfo("site_code", FieldType.UInt64),
                    new ColumnInfo("card_format", FieldType.UInt16),
                };

                values = new object[]
                {
                    card,
                    code,
                    format,
                };
            }
            // The search columns and values are stored on the tokens tab before the request is
            // sent, so they are already there when the reply arrives under the ViewCardRecord
            // query ID.
            TokensTab.ViewCardRecordColumns = columns;
            TokensTab.ViewCardRecordValues = values;
            // Switching tabs first brings the tokens tab into view for the result.
            TabControl.SelectedTab = TokensTab;
            // The table searched depends on the tokens tab's IsMultiID setting: MultiCard when it
            // is set, SingleCard otherwise. Only personnel_id and token_id are requested.
            Session.DBLoadRequest(Database.ID, "ViewCardRecord", "extra", TokensTab.IsMultiID ? "MultiCard" : "SingleCard", new List<string>{ "personnel_id", "token_id" }, columns, values, DbOperation.All, 0, uint.MaxValue);
        }

        /// <summary>
        /// Leaving the view needs no work; unsaved edits are checked earlier by ViewChangeAllowed.
        /// </summary>
        public void OnLeaveView()
        {
        }

        public void OnEnterView()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal; the base call always
            // runs to free the panel and its child controls.
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the panel to fill its parent; ResumeLayout(false) resumes layout without forcing
        /// an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
        }
    }
}
