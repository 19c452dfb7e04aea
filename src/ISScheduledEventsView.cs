/*
 * Shows scheduled event rows from the project's main database in a grid, and the event groups,
 * event types and their alarm zone and output children in a tree, keeping both in step with
 * session notifications. Init stores the session, subscribes to node and database-row events,
 * fills the event-type combo list, binds the grid, asks for the ScheduledEvent table and builds
 * the tree. Session callbacks turn rows into ScheduledEvent objects or look up nodes, then hand
 * the work to the UI thread with BeginInvoke, where the bound lists and the tree are changed. The
 * grid buttons send add, update and delete requests, and the tree buttons add nodes or open
 * editors. The view does not add or remove list entries itself after those requests; its lists
 * change only in the callbacks.
 */
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using CaldaVan.UIFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Init must run before any handler fires, since every handler reads Session, Database or the
    /// bound lists that Init sets up.
    /// </summary>
    public class ISScheduledEventsView : Panel, IClientView
    {
        // Controls

        private System.ComponentModel.IContainer components = null;
        private Label titleLabel;
        private DataGridView eventsGridView;
        private FlowLayoutPanel eventDataPanel;
        private Button addEventButton;
        private Button deleteEventButton;
        private Label managementLabel;
        private FlowLayoutPanel managementPanel;
        private FlowLayoutPanel mainLayoutPanel;
        private DataGridViewTimeColumn dataGridViewTimeColumn1;
        private DataGridViewTimeColumn dataGridViewTimeColumn2;
        private Button editEventButton;
        private TreeView scheduledEventTree;
        private Button addGroupButton;
        private Button addEventTypeButton;
        private Button editButton;
        private Button deleteButton;
        private DataGridViewComboBoxColumn eventColumn;
        private DataGridViewDateTimeColumn startTimeColumn;
        private DataGridViewDateTimeColumn endTimeColumn;
        private DataGridViewCheckBoxColumn activeColumn;
        private DataGridViewTextBoxColumn idColumn;

        // Properties

        public CaldaVan.ClientManager.SessionInfo Session { get; set; }
        public ISDesignView DesignView { get; set; }
        public ISLiveView LiveView { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }
        /// <summary>
        /// Items for the grid's Event combo column, one per event type under each group of
        /// Root_ScheduledEvents. Each item pairs a display name with the ISObject, read through the
        /// Name and Value members.
        /// </summary>
        public BindingList<ComboItem> ScheduledEventList { get; set; }
        public ISDatabase Database { get; set; }
        public ISScheduledEvent SelectedEvent { get; set; }
        /// <summary>
        /// Holds the node under which the last Add Group or Add Event Type request was sent, or
        /// null when no such add is pending.
        /// </summary>
        public ISObject AddAndEditParent { get; set; }
        /// <summary>
        /// Rows of the ScheduledEvent table the user may see. The grid is bound to this list, so it
        /// is changed only on the UI thread, through the BeginInvoke targets.
        /// </summary>
        public BindingList<ScheduledEvent> ScheduledEvents { get; set; }
        /// <summary>
        /// True only when the selected tree node's Tag is an ISPlaceholder or an ISScheduledEvent.
        /// Alarm zone and output child nodes carry other ISObject kinds, so they never count.
        /// </summary>
        public bool IsValidSelection { get { return scheduledEventTree.SelectedNode != null && (scheduledEventTree.SelectedNode.Tag is ISPlaceholder || scheduledEventTree.SelectedNode.Tag is ISScheduledEvent); } }

        //  Constructor/Destructor

        public ISScheduledEventsView( ) { InitializeComponent( ); }

        protected override void Dispose( bool disposing )
        {
            // InitializeComponent leaves components null, so this null check is what keeps
            // disposal from throwing.
            if ( disposing && ( components != null ) )
                components.Dispose( );
            base.Dispose( disposing );
        }

        // Methods

        public void Init( SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler )
        {
            this.Session = session;
            this.DesignView = designView;
            this.LiveView = liveView;
            this.OutputDebugHandler = outputDebugHandler;

            // All ScheduledEvent table requests made by this view go to this database's ID.
            Database = Session.Project.MainDatabase;

            SelectedEvent = null;

            // A fresh list that the grid is bound to below and that the table load fills.
            ScheduledEvents = new BindingList<ScheduledEvent>( );

            // The handlers are subscribed before the load request further down, so the table reply
            // cannot arrive before a handler is listening.
            Session.NodeAdded += OnNodeAdded;
            Session.NodeChanged += OnNodeChanged;
            Session.NodeDeleting += OnNodeDeleting;
            Session.NodeDeleted += OnNodeDeleted;

            Session.DBTableData += OnDBTableData;
            Session.DBRowAdded += OnDBRowAdded;
            Session.DBRowUpdated += OnDBRowUpdated;
            Session.DBRowDeleted += OnDBRowDeleted;

            ScheduledEventList = new BindingList<ComboItem>( );
            // Walks two levels only: each child of Root_ScheduledEvents is taken as a group, and
            // each child of a group as an event type.
            foreach ( ISObject scheduledEventGroup in Session.Project.Root_ScheduledEvents )
                foreach ( ISObject scheduledEvent in scheduledEventGroup )
                    ScheduledEventList.Add( new ComboItem( scheduledEvent.Name, scheduledEvent ) );
            // Cell values in this column are matched against ComboItem.Value and shown by
            // ComboItem.Name.
            eventColumn.DataSource = ScheduledEventList;
            eventColumn.DisplayMember = "Name";
            eventColumn.ValueMember = "Value";

            // Turned off so the grid keeps only the five designer columns instead of adding one
            // per ScheduledEvent property.
            eventsGridView.AutoGenerateColumns = false;
            eventsGridView.DataSource = ScheduledEvents;

            // Sets the three tree buttons from the current selection; with no node selected, all
            // three are disabled.
            EnableControls( );

            // The reply does not come back as a return value. The rows arrive later through
            // OnDBTableData.
            Session.DBLoadRequest( Database.ID, "ScheduledEvent", new List<string>( ) { "id", "start", "stop", "event_id", "active" }, null, null );

            // Passing null as the collection makes LoadScheduledEventTree put the root's children
            // at the tree's top level, with no node for the root itself.
            scheduledEventTree.Nodes.Clear( );
            LoadScheduledEventTree( null, Session.Project.Root_ScheduledEvents );
        }

        /// <summary>
        /// Leaving this view is always allowed; its edits are sent to the session at once through
        /// dialogs, so nothing here is left pending.
        /// </summary>
        public bool ViewChangeAllowed( )
        {
            return true;
        }

        public void OnLogoff( )
        {
            // Unbinding stops the grid and the combo column from reading the lists.
            eventsGridView.DataSource = null;
            eventColumn.DataSource = null;
        }

        public void EnableControls( )
        {
            bool validSelection = IsValidSelection;

            // The && short-circuits, so SelectedNode is only read when a valid selection exists.
            // Add Event Type is only on for a placeholder node, because event types are added
            // under a group and never under another event type.
            addEventTypeButton.Enabled = validSelection && !(scheduledEventTree.SelectedNode.Tag is ISScheduledEvent);
            editButton.Enabled = validSelection;
            deleteButton.Enabled = validSelection;
        }

        public void OnNodeAdded( Object sender, RefreshArgs args )
        {
            // Runs on the session's thread. Only nodes that HasParent places under
            // Root_ScheduledEvents are passed on, and BeginInvoke moves the tree and list work to
            // the thread that created the controls, as WinForms requires.
            ISObject added = Session.Project.FindNodeByID( args.ObjectID );

            if ( added.HasParent( Session.Project.Root_ScheduledEvents, false ) )
                this.BeginInvoke( new NodeAddedDelegate( NodeAdded ), new object[ ] { added } );
        }

        public void OnNodeChanged( Object sender, RefreshArgs args )
        {
            ISObject changed = Session.Project.FindNodeByID( args.ObjectID );

            // Besides nodes in the scheduled events tree, alarm zones, RTUs and IO points anywhere
            // in the project are passed on. Event types show these as children, labelled by
            // ValueName, so a change to them can alter tree text.
            if ( changed.HasParent( Session.Project.Root_ScheduledEvents, false ) ||
                 changed is ISAlarmZone || changed is ISRTU || changed.GetType( ).IsSubclassOf( typeof( ISRTU ) ) ||
                 changed is ISIOPoint || changed.GetType( ).IsSubclassOf( typeof( ISIOPoint ) ) )
                this.BeginInvoke( new NodeChangedDelegate( NodeChanged ), new object[ ] { changed } );
        }

        public void OnNodeDeleting( Object sender, RefreshArgs args )
        {
            ISObject deleting = Session.Project.FindNodeByID( args.ObjectID );

            // Only deletions inside the scheduled events tree affect this view; others are
            // ignored.
            if ( deleting.HasParent( Session.Project.Root_ScheduledEvents, false ) )
                this.BeginInvoke( new NodeDeletingDelegate( NodeDeleting ), new object[ ] { deleting } );
        }

        public void OnNodeDeleted( Object sender, RefreshArgs args )
        {
        }

        public delegate void NodeAddedDelegate( ISObject added );
        /// <summary>
        /// An event type goes under its group's tree node, with one child per accessible alarm zone
        /// or output. Any other added node is treated as a group and added at the top level.
        /// </summary>
        public void NodeAdded( ISObject added )
        {
            TreeNode treeNode = new TreeNode( );
            treeNode.Text = added.Name;
            treeNode.Tag = added;

            if ( added is ISScheduledEvent )
            {
                // The combo column gets the new type at once, so grid rows that refer to it can
                // show its name.
                ScheduledEventList.Add( new ComboItem( added.Name, added ) );
                // Event types always sit under a group. If the group node is missing, for example
                // because access to the group is denied, the event type is not shown in the tree.
                FindNode( scheduledEventTree.Nodes, added.Parent )?.Nodes.Add( treeNode );
                // Children without access are left out, matching how LoadScheduledEventTree builds
                // the same level.
                foreach ( ISObject child in ( added as ISScheduledEvent ).AlarmZoneAndOutputList )
                {
                    if ( Session.HasAccess( child ) )
                    {
                        TreeNode newNode = new TreeNode( );
                        newNode.Text = child.ValueName;
                        newNode.Tag = child;
                        treeNode.Nodes.Add( newNode );
                    }
                }
            }
            else
                scheduledEventTree.Nodes.Add( treeNode );

            // Add Group and Add Event Type record the parent they add under. When the next child of
            // that parent arrives, it is selected and its editor opens straight away; the record
            // is then cleared, so a child added later elsewhere opens no editor.
            if ( AddAndEditParent == added.Parent )
            {
                AddAndEditParent = null;
                // Setting SelectedNode raises AfterSelect, which refreshes the button states
                // before the editor opens.
                scheduledEventTree.SelectedNode = treeNode;
                OnEdit( this, new EventArgs( ) );
            }
        }

        public delegate void NodeChangedDelegate( ISObject changed );
        public void NodeChanged( ISObject changed )
        {
            // Remembered as the object, not the TreeNode, because rebuilding the tree below
            // discards every existing TreeNode.
            ISObject selected = null;
            if ( scheduledEventTree.SelectedNode != null )
                selected = scheduledEventTree.SelectedNode.Tag as ISObject;

            if ( ( changed as ISScheduledEvent ) != null )
            {
                // Finds the combo entry by object reference and renames it; break stops at the
                // first match.
                foreach ( ComboItem comboBoxItem in ScheduledEventList )
                {
                    if ( ( comboBoxItem.Value as ISObject ) == changed )
                    {
                        comboBoxItem.Name = changed.Name;
                        break;
                    }
                }
            }

            TreeNode node = FindNode( scheduledEventTree.Nodes, changed );
            if ( node != null )
            {
                // Groups and event types show Name, while alarm zone and output children show
                // ValueName, the same labels LoadScheduledEventTree uses.
                node.Text = ( node.Tag is ISPlaceholder || node.Tag is ISScheduledEvent ) ? changed.Name : changed.ValueName;
                if ( node.Tag is ISScheduledEvent )
                {
                    // The children are dropped and rebuilt from the current
                    // AlarmZoneAndOutputList, so added, removed or renamed zones and outputs show
                    // up and access is checked again.
                    node.Nodes.Clear( );
                    foreach ( ISObject child in ( changed as ISScheduledEvent ).AlarmZoneAndOutputList )
                    {
                        if ( Session.HasAccess( child ) )
                        {
                            TreeNode newNode = new TreeNode( );
                            newNode.Text = child.ValueName;
                            newNode.Tag = child;
                            node.Nodes.Add( newNode );
                        }
                    }
                }
            }

            bool refresh = true;
            foreach ( ISObject group in Session.Project.Root_ScheduledEvents )
                foreach ( ISObject scheduledEvent in group )
                    foreach ( ISObject child in ( scheduledEvent as ISScheduledEvent ).AlarmZoneAndOutputList )
                        refresh |= child == changed || ( child is ISIOPoint && child.RTUParent == changed );

            if ( refresh )
            {
                // The tree is cleared and rebuilt from the project, which also picks up changes to
                // alarm zones, RTUs and IO points shown as children of event types.
                scheduledEventTree.Nodes.Clear( );
                LoadScheduledEventTree( null, Session.Project.Root_ScheduledEvents );
                if ( selected != null )
                {
                    // The selection is restored by object identity. If the object is no longer in
                    // the rebuilt tree, FindNode returns null and nothing ends up selected.
                    TreeNode found = FindNode( scheduledEventTree.Nodes, selected );
                    scheduledEventTree.SelectedNode = found;
                }
            }
        }

        public delegate void NodeDeletingDelegate( ISObject deleting );
        /// <summary>
        /// Removes a deleted event type's combo entry, then removes the tree node of whatever is
        /// being deleted, together with its whole subtree.
        /// </summary>
        public void NodeDeleting( ISObject deleting )
        {
            if ( ( deleting as ISScheduledEvent ) != null )
            {
                foreach ( ComboItem item in ScheduledEventList )
                {
                    if ( ( item.Value as ISObject ) == deleting )
                    {
                        // Removing inside foreach works only because break leaves the loop at
                        // once. Another MoveNext on the changed list would throw
                        // InvalidOperationException.
                        ScheduledEventList.Remove( item );
                        break;
                    }
                }
            }

            TreeNode treeNode = FindNode( scheduledEventTree.Nodes, deleting );
            if ( treeNode != null )
            {
                // A top-level node has no Parent, so it must be removed from the tree's own
                // collection.
                if ( treeNode.Parent != null )
                    treeNode.Parent.Nodes.Remove( treeNode );
                else
                    scheduledEventTree.Nodes.Remove( treeNode );
            }
        }

        /// <summary>
        /// Maps one row onto a new ScheduledEvent by column name, so column order does not matter
        /// and unknown column names are ignored. Columns missing from the row leave those
        /// properties as the parameterless constructor set them.
        /// </summary>
        public ScheduledEvent ScheduledEventFromRow( System.Collections.Generic.List<ColumnInfo> columns, System.Collections.Generic.List<object> values )
        {
            ScheduledEvent scheduledEvent = new ScheduledEvent( );
            for ( int i = 0; i < columns.Count; i++ )
            {
                switch ( columns[ i ].Name )
                {
                    case "id":
                        // The cast needs the value to be a boxed Guid; any other boxed type throws
                        // InvalidCastException.
                        scheduledEvent.ID = (Guid) values[ i ];
                        break;
                    case "event_id":
                        // event_id arrives as a boxed Int32. It must be unboxed as Int32 before
                        // the uint conversion, because a direct (uint) unbox would throw. For
                        // example, 42 becomes 42u, and in an unchecked context -1 becomes
                        // 4294967295. The as cast yields null when the node is not an
                        // ISScheduledEvent.
                        scheduledEvent.Event = Session.Project.FindNodeByID( (uint) (Int32) values[ i ] ) as ISScheduledEvent;
                        break;
                    case "start":
                        scheduledEvent.StartTime = (System.DateTime) values[ i ];
                        break;
                    case "stop":
                        scheduledEvent.EndTime = (System.DateTime) values[ i ];
                        break;
                    case "active":
                        scheduledEvent.Active = (bool) values[ i ];
                        break;
                }
            }
            // Set after the loop, so each row gets the project whatever columns it carried.
            scheduledEvent.Project = Session.Project;

            return scheduledEvent;
        }

        public void OnDBTableData( Object sender, DBTableArgs args )
        {
            // Notifications for other tables are ignored.
            if ( args.Table == "ScheduledEvent" )
            {
                // Rows are converted on the calling thread, and only the finished list is handed
                // to the UI thread.
                List<ScheduledEvent> scheduledEvents = new List<ScheduledEvent>( );
                for ( int i = 0; i < args.Rows.Count; i++ )
                    scheduledEvents.Add( ScheduledEventFromRow( args.Columns, args.Rows[ i ] ) );
                this.BeginInvoke( new LoadScheduledEventsDelegate( LoadScheduledEvents ), new object[ ] { scheduledEvents } );
            }
        }

        public void OnDBRowAdded( Object sender, DBRowArgs args )
        {
            if ( args.Table == "ScheduledEvent" )
            {
                ScheduledEvent scheduledEvent = ScheduledEventFromRow( args.Columns, args.Values );

                this.BeginInvoke( new AddScheduledEventDelegate( AddScheduledEvent ), new object[ ] { scheduledEvent } );
            }
        }

        public void OnDBRowUpdated( Object sender, DBRowArgs args )
        {
            if ( args.Table == "ScheduledEvent" )
            {
                ScheduledEvent scheduledEvent = ScheduledEventFromRow( args.Columns, args.Values );

                this.BeginInvoke( new UpdateScheduledEventDelegate( UpdateScheduledEvent ), new object[ ] { scheduledEvent } );
            }
        }

        public void OnDBRowDeleted( Object sender, DBRowArgs args )
        {
            if ( args.Table == "ScheduledEvent" )
            {
                // Only the ID is used by DeleteScheduledEvent, but the full row is converted, so
                // each value must still cast to its column's type.
                ScheduledEvent scheduledEvent = ScheduledEventFromRow( args.Columns, args.Values );

                this.BeginInvoke( new DeleteScheduledEventDelegate( DeleteScheduledEvent ), new object[ ] { scheduledEvent } );
            }
        }

        public delegate void LoadScheduledEventsDelegate( List<ScheduledEvent> scheduledEvents );
        /// <summary>
        /// Clears the list in place instead of replacing it, because the grid stays bound to this
        /// instance. Only rows whose event type the session grants access to are kept.
        /// </summary>
        public void LoadScheduledEvents( List<ScheduledEvent> scheduledEvents )
        {
            ScheduledEvents.Clear( );
            foreach ( ScheduledEvent scheduledEvent in scheduledEvents )
                if ( Session.HasAccess( scheduledEvent.Event ) )
                    ScheduledEvents.Add( scheduledEvent );
        }

        public delegate void AddScheduledEventDelegate( ScheduledEvent scheduledEvent );
        public void AddScheduledEvent( ScheduledEvent scheduledEvent )
        {
            // Uses the same access filter as the full load, so a row for a hidden event type never
            // reaches the grid.
            if ( Session.HasAccess( scheduledEvent.Event ) )
                ScheduledEvents.Add( scheduledEvent );
        }

        public delegate void UpdateScheduledEventDelegate( ScheduledEvent scheduledEvent );
        /// <summary>
        /// Matches by ID and copies the new values onto the existing object, so the grid row keeps
        /// its place. ResetItem then makes the bound grid redraw that row. An ID not in the list,
        /// such as a row hidden by access, is ignored.
        /// </summary>
        public void UpdateScheduledEvent( ScheduledEvent scheduledEvent )
        {
            foreach ( ScheduledEvent existing in ScheduledEvents )
            {
                if ( scheduledEvent.ID == existing.ID )
                {
                    // When event_id did not resolve to an event type, Event, StartTime and EndTime
                    // keep their old values, and only Active is copied.
                    if ( scheduledEvent.Event != null )
                    {
                        existing.Event = scheduledEvent.Event;
                        existing.StartTime = scheduledEvent.StartTime;
                        existing.EndTime = scheduledEvent.EndTime;
                    }
                    existing.Active = scheduledEvent.Active;
                    ScheduledEvents.ResetItem( ScheduledEvents.IndexOf( existing ) );
                    break;
                }
            }
        }

        public delegate void DeleteScheduledEventDelegate( ScheduledEvent scheduledEvent );
        /// <summary>
        /// Removes the first row with the same ID, and break exits before the enumerator sees the
        /// change. An unknown ID changes nothing.
        /// </summary>
        public void DeleteScheduledEvent( ScheduledEvent scheduledEvent )
        {
            foreach ( ScheduledEvent existing in ScheduledEvents )
            {
                if ( existing.ID == scheduledEvent.ID )
                {
                    ScheduledEvents.Remove( existing );
                    break;
                }
            }
        }

        private void OnSizeChanged( object sender, EventArgs e )
        {
            // The main flow panel has no Dock setting, so it is sized to the view by hand on each
            // resize. Its flow layout then places the two panels side by side or stacked,
            // depending on the width.
            mainLayoutPanel.Size = new Size( this.Width, this.Height );
        }

        private void OnAddEvent( object sender, EventArgs e )
        {
            // Counts event types across all groups. With none there is nothing for a new row to
            // refer to, so the user is told and nothing is created.
            int count = 0;
            foreach ( ISObject group in Session.Project.Root_ScheduledEvents )
                count += group.Count;

            if ( count == 0 )
            {
                MessageBox.Show( DesktopClientForm.MainForm, "There are no configured scheduled event types." );
                return;
            }

            // The new object is sent to the database only when the dialog returns OK. This method
            // does not add it to ScheduledEvents itself.
            ScheduledEvent scheduledEvent = new ScheduledEvent( Session.Project );
            PropertiesForm propertiesForm = new PropertiesForm( Session, scheduledEvent, DesktopClientForm.MainForm );
            if ( propertiesForm.ShowDialog( DesktopClientForm.MainForm ) == DialogResult.OK )
            {
                // Only id, event_id, start and stop are sent; active is not among them. The (int)
                // cast reverses the read in ScheduledEventFromRow: in an unchecked context, node
                // ID 4294967295 is sent as -1 and reads back as the same uint.
                Session.DBAddRow( Database.ID, "ScheduledEvent",
                                  new List<ColumnInfo>( ) {
                                      new ColumnInfo( "id", FieldType.UniqueIdentifier ) ,
                                      new ColumnInfo( "event_id", FieldType.Integer ),
                                      new ColumnInfo( "start", FieldType.DateTime ),
                                      new ColumnInfo( "stop", FieldType.DateTime) },
                                  new List<Object>( ) {
                                      scheduledEvent.ID,
                                      (int) scheduledEvent.Event.ID,
                                      scheduledEvent.StartTime,
                                      scheduledEvent.EndTime
                                  } );
            }
        }

        private void OnEditEvent( object sender, EventArgs e )
        {
            // Each row's hidden idColumn holds the ID, which is used to find the ScheduledEvent
            // object the dialog should edit.
            if ( eventsGridView.Rows.Count > 0 )
            {
                Guid id = (Guid) eventsGridView.CurrentRow.Cells[ "idColumn" ].Value;

                ISClientDialogs.ScheduledEvent existingScheduledEvent = null;
                foreach ( ScheduledEvent scheduledEvent in ScheduledEvents )
                {
                    if ( scheduledEvent.ID == id )
                    {
                        existingScheduledEvent = scheduledEvent;
                        break;
                    }
                }

                if ( existingScheduledEvent != null )
                {
                    // The dialog works on the same object the grid row shows. On OK, the same four
                    // columns as in OnAddEvent are sent as an update.
                    PropertiesForm propertiesForm = new PropertiesForm( Session, existingScheduledEvent, DesktopClientForm.MainForm );
                    if ( propertiesForm.ShowDialog( DesktopClientForm.MainForm ) == DialogResult.OK )
                    {
                        Session.DBUpdateRow( Database.ID, "ScheduledEvent",
                                          new List<ColumnInfo>( ) {
                                      new ColumnInfo( "id", FieldType.UniqueIdentifier ) ,
                                      new ColumnInfo( "event_id", FieldType.Integer ) ,
                                      new ColumnInfo( "start", FieldType.DateTime ),
                                      new ColumnInfo( "stop", FieldType.DateTime) },
                                          new List<Object>( ) {
                                          existingScheduledEvent.ID,
                                          (int) existingScheduledEvent.Event.ID,
                                          existingScheduledEvent.StartTime,
                                          existingScheduledEvent.EndTime
                                      } );
                    }
                }
            }
        }

        private void OnDeleteEvent( object sender, EventArgs e )
        {
            // MultiSelect is off in the designer, but the message wording and the loop still
            // handle several selected rows. One delete request is sent per row, identified by the
            // id column alone.
            if ( eventsGridView.SelectedRows.Count > 0 )
            {
                if ( MessageBox.Show( DesktopClientForm.MainForm, "Are you sure you want to delete " + ( ( eventsGridView.SelectedRows.Count == 1 ) ? "this event?" : "these events?" ), "Confirm Delete",
                                  MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
                {
                    foreach ( DataGridViewRow selectedRow in eventsGridView.SelectedRows )
                    {
                        Guid id = (Guid) selectedRow.Cells[ "idColumn" ].Value;

                        Session.DBDeleteRow( Database.ID, "ScheduledEvent", new List<ColumnInfo>( ) { new ColumnInfo( "id", FieldType.UniqueIdentifier ) },
                                             new List<Object>( ) { id } );
                    }
                }
            }
        }

        /// <summary>
        /// Recursive fill in which an object without access is skipped along with its whole
        /// subtree. For Root, group A, type X and zone Z: Root gets no node, A is a top-level node,
        /// X sits under A, and Z under X, labelled by ValueName. Event types end the recursion and
        /// list only their accessible alarm zone and output children.
        /// </summary>
        private void LoadScheduledEventTree( TreeNodeCollection nodes, ISObject obj )
        {
            if ( Session.HasAccess( obj ) )
            {
                if ( nodes != null )
                {
                    TreeNode node = new TreeNode( );
                    node.Text = obj.Name;
                    node.Tag = obj;
                    nodes.Add( node );
                    nodes = node.Nodes;
                }
                else
                    nodes = scheduledEventTree.Nodes;

                if ( obj is ISScheduledEvent )
                {
                    foreach ( ISObject child in ( obj as ISScheduledEvent ).AlarmZoneAndOutputList )
                    {
                        if ( Session.HasAccess( child ) )
                        {
                            TreeNode node = new TreeNode( );
                            node.Text = child.ValueName;
                            node.Tag = child;
                            nodes.Add( node );
                        }
                    }
                }
                else
                {
                    foreach ( ISObject child in obj )
                        LoadScheduledEventTree( nodes, child );
                }
            }
        }

        /// <summary>
        /// Depth-first search by Tag reference over the whole tree. Each node is checked before its
        /// children, and the first match or null is returned.
        /// </summary>
        private TreeNode FindNode( TreeNodeCollection nodes, ISObject obj )
        {
            foreach ( TreeNode node in nodes )
            {
                if ( node.Tag == obj )
                    return node;
                TreeNode subNode = FindNode( node.Nodes, obj );
                if ( subNode != null )
                    return subNode;
            }

            return null;
        }

        private void OnAddGroup( object sender, EventArgs e )
        {
            // Recorded before the request, so NodeAdded already knows the parent when the new
            // group arrives and can open its editor.
            AddAndEditParent = Session.Project.Root_ScheduledEvents;
            Session.AddNode( Session.Project.Root_ScheduledEvents.ID, null, 0, 1 );
        }

        private void OnAddEventType( object sender, EventArgs e )
        {
            // Reached only with a placeholder node selected, because EnableControls disables this
            // button for every other selection. The selected group becomes the parent of the new
            // event type.
            AddAndEditParent = scheduledEventTree.SelectedNode.Tag as ISObject;
            Session.AddNode( AddAndEditParent.ID, null, 0, 1 );
        }

        private void OnEdit( object sender, EventArgs e )
        {
            if ( IsValidSelection )
            {
                // Event types are edited through a ScheduledEventSettings wrapper in
                // PropertiesForm, and on OK the result of Unload is saved with
                // Session.SaveChanges. Groups go to DesignView's own property editor.
                if ( scheduledEventTree.SelectedNode.Tag is ISScheduledEvent )
                {
                    ScheduledEventSettings scheduledEventSettings = new ScheduledEventSettings( Session.Project, scheduledEventTree.SelectedNode.Tag as ISScheduledEvent );
                    PropertiesForm propertiesForm = new PropertiesForm( Session, scheduledEventSettings, DesktopClientForm.MainForm );
                    if ( propertiesForm.ShowDialog( DesktopClientForm.MainForm ) == DialogResult.OK )
                        Session.SaveChanges( scheduledEventSettings.Unload( ) as ISObject );
                }
                else
                    DesignView.OnEditProperties( scheduledEventTree.SelectedNode.Tag as ISObject );
            }
        }

        private void OnDelete( object sender, EventArgs e )
        {
            // Deletion goes through DesignView. This method does not touch the tree, whose nodes
            // are removed only in NodeDeleting.
            if ( IsValidSelection )
                DesignView.OnDeleteNode( scheduledEventTree.SelectedNode.Tag as ISObject );
        }

        private void OnAfterSelect( object sender, TreeViewEventArgs e )
        {
            // Keeps the button states in step with the selection, including selections set in code
            // by NodeAdded and NodeChanged.
            EnableControls( );
        }

        public void OnLeaveView( )
        {
        }

        public void OnEnterView( )
        {
        }

        // Layout

        private void InitializeComponent( )
        {
            DataGridViewCellStyle rowsCellStyle = new DataGridViewCellStyle( );
            this.titleLabel = new Label( );
            this.eventsGridView = new DataGridView( );
            this.eventColumn = new DataGridViewComboBoxColumn( );
            this.startTimeColumn = new DataGridViewDateTimeColumn( );
            this.endTimeColumn = new DataGridViewDateTimeColumn( );
            this.activeColumn = new DataGridViewCheckBoxColumn( );
            this.idColumn = new DataGridViewTextBoxColumn( );
            this.eventDataPanel = new FlowLayoutPanel( );
            this.addEventButton = new Button( );
            this.editEventButton = new Button( );
            this.deleteEventButton = new Button( );
            this.managementLabel = new Label( );
            this.managementPanel = new FlowLayoutPanel( );
            this.scheduledEventTree = new TreeView( );
            this.addGroupButton = new Button( );
            this.addEventTypeButton = new Button( );
            this.editButton = new Button( );
            this.deleteButton = new Button( );
            this.mainLayoutPanel = new FlowLayoutPanel( );
            this.dataGridViewTimeColumn1 = new DataGridViewTimeColumn( );
            this.dataGridViewTimeColumn2 = new DataGridViewTimeColumn( );
            ( (ISupportInitialize) ( this.eventsGridView ) ).BeginInit( );
            this.eventDataPanel.SuspendLayout( );
            this.managementPanel.SuspendLayout( );
            this.mainLayoutPanel.SuspendLayout( );
            this.SuspendLayout( );
            //
            // titleLabel
            //
            this.titleLabel.Font = new Font( "Microsoft Sans Serif", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.titleLabel.Location = new Point( 3, 8 );
            this.titleLabel.Margin = new Padding( 3, 8, 3, 8 );
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size( 560, 27 );
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Scheduled Events";
            this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // eventsGridView
            //
            this.eventsGridView.AllowUserToAddRows = false;
            this.eventsGridView.AllowUserToDeleteRows = false;
            this.eventsGridView.AllowUserToResizeRows = false;
            this.eventsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eventsGridView.Columns.AddRange( new DataGridViewColumn[ ] {
                this.eventColumn,
                this.startTimeColumn,
                this.endTimeColumn,
                this.activeColumn,
                this.idColumn } );
            this.eventsGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.eventsGridView.Location = new Point( 3, 46 );
            this.eventsGridView.MultiSelect = false;
            this.eventsGridView.Name = "eventsGridView";
            rowsCellStyle.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.eventsGridView.RowsDefaultCellStyle = rowsCellStyle;
            this.eventsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.eventsGridView.Size = new Size( 546, 410 );
            this.eventsGridView.TabIndex = 0;
            //
            // eventColumn
            //
            this.eventColumn.DataPropertyName = "Event";
            this.eventColumn.HeaderText = "Event";
            this.eventColumn.Name = "eventColumn";
            this.eventColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.eventColumn.Width = 151;
            //
            // startTimeColumn
            //
            this.startTimeColumn.DataPropertyName = "StartTime";
            this.startTimeColumn.HeaderText = "Start Time";
            this.startTimeColumn.Name = "startTimeColumn";
            this.startTimeColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.startTimeColumn.Width = 145;
            //
            // endTimeColumn
            //
            this.endTimeColumn.DataPropertyName = "EndTime";
            this.endTimeColumn.HeaderText = "End Time";
            this.endTimeColumn.Name = "endTimeColumn";
            this.endTimeColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.endTimeColumn.Width = 145;
            //
            // activeColumn
            //
            this.activeColumn.DataPropertyName = "Active";
            this.activeColumn.HeaderText = "Active";
            this.activeColumn.Name = "activeColumn";
            this.activeColumn.ReadOnly = true;
            this.activeColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.activeColumn.Width = 60;
            //
            // idColumn
            //
            this.idColumn.DataPropertyName = "ID";
            this.idColumn.HeaderText = "ID";
            this.idColumn.Name = "idColumn";
            this.idColumn.ReadOnly = true;
            this.idColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.idColumn.Visible = false;
            //
            // eventDataPanel
            //
            this.eventDataPanel.BorderStyle = BorderStyle.Fixed3D;
            this.eventDataPanel.Controls.Add( this.titleLabel );
            this.eventDataPanel.Controls.Add( this.eventsGridView );
            this.eventDataPanel.Controls.Add( this.addEventButton );
            this.eventDataPanel.Controls.Add( this.editEventButton );
            this.eventDataPanel.Controls.Add( this.deleteEventButton );
            this.eventDataPanel.Location = new Point( 3, 3 );
            this.eventDataPanel.Name = "eventDataPanel";
            this.eventDataPanel.Size = new Size( 560, 500 );
            this.eventDataPanel.TabIndex = 0;
            //
            // addEventButton
            //
            this.addEventButton.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.addEventButton.Location = new Point( 313, 462 );
            this.addEventButton.Margin = new Padding( 313, 3, 3, 3 );
            this.addEventButton.Name = "addEventButton";
            this.addEventButton.Size = new Size( 75, 27 );
            this.addEventButton.TabIndex = 0;
            this.addEventButton.Text = "Add";
            this.addEventButton.UseVisualStyleBackColor = true;
            this.addEventButton.Click += new EventHandler( this.OnAddEvent );
            //
            // editEventButton
            //
            this.editEventButton.Location = new Point( 394, 462 );
            this.editEventButton.Name = "editEventButton";
            this.editEventButton.Size = new Size( 75, 27 );
            this.editEventButton.TabIndex = 0;
            this.editEventButton.Text = "Edit";
            this.editEventButton.UseVisualStyleBackColor = true;
            this.editEventButton.Click += new EventHandler( this.OnEditEvent );
            //
            // deleteEventButton
            //
            this.deleteEventButton.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.deleteEventButton.Location = new Point( 475, 462 );
            this.deleteEventButton.Name = "deleteEventButton";
            this.deleteEventButton.Size = new Size( 75, 27 );
            this.deleteEventButton.TabIndex = 0;
            this.deleteEventButton.Text = "Delete";
            this.deleteEventButton.UseVisualStyleBackColor = true;
            this.deleteEventButton.Click += new EventHandler( this.OnDeleteEvent );
            //
            // managementLabel
            //
            this.managementLabel.Font = new Font( "Microsoft Sans Serif", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.managementLabel.Location = new Point( 3, 8 );
            this.managementLabel.Margin = new Padding( 3, 8, 3, 8 );
            this.managementLabel.Name = "managementLabel";
            this.managementLabel.Size = new Size( 440, 27 );
            this.managementLabel.TabIndex = 1;
            this.managementLabel.Text = "Manage Event Types";
            this.managementLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // managementPanel
            //
            this.managementPanel.BorderStyle = BorderStyle.Fixed3D;
            this.managementPanel.Controls.Add( this.managementLabel );
            this.managementPanel.Controls.Add( this.scheduledEventTree );
            this.managementPanel.Controls.Add( this.addGroupButton );
            this.managementPanel.Controls.Add( this.addEventTypeButton );
            this.managementPanel.Controls.Add( this.editButton );
            this.managementPanel.Controls.Add( this.deleteButton );
            this.managementPanel.Location = new Point( 3, 509 );
            this.managementPanel.Name = "managementPanel";
            this.managementPanel.Size = new Size( 450, 500 );
            this.managementPanel.TabIndex = 0;
            //
            // scheduledEventTree
            //
            this.scheduledEventTree.HideSelection = false;
            this.scheduledEventTree.LineColor = Color.Empty;
            this.scheduledEventTree.Location = new Point( 3, 46 );
            this.scheduledEventTree.Name = "scheduledEventTree";
            this.scheduledEventTree.Size = new Size( 440, 410 );
            this.scheduledEventTree.TabIndex = 0;
            this.scheduledEventTree.AfterSelect += new TreeViewEventHandler( this.OnAfterSelect );
            //
            // addGroupButton
            //
            this.addGroupButton.Location = new Point( 15, 462 );
            this.addGroupButton.Margin = new Padding( 15, 3, 3, 3 );
            this.addGroupButton.Name = "addGroupButton";
            this.addGroupButton.Size = new Size( 125, 27 );
            this.addGroupButton.TabIndex = 0;
            this.addGroupButton.Text = "Add Group";
            this.addGroupButton.UseVisualStyleBackColor = true;
            this.addGroupButton.Click += new EventHandler( this.OnAddGroup );
            //
            // addEventTypeButton
            //
            this.addEventTypeButton.Location = new Point( 146, 462 );
            this.addEventTypeButton.Name = "addEventTypeButton";
            this.addEventTypeButton.Size = new Size( 135, 27 );
            this.addEventTypeButton.TabIndex = 0;
            this.addEventTypeButton.Text = "Add Event Type";
            this.addEventTypeButton.UseVisualStyleBackColor = true;
            this.addEventTypeButton.Click += new EventHandler( this.OnAddEventType );
            //
            // editButton
            //
            this.editButton.Location = new Point( 287, 462 );
            this.editButton.Name = "editButton";
            this.editButton.Size = new Size( 75, 27 );
            this.editButton.TabIndex = 0;
            this.editButton.Text = "Edit";
            this.editButton.UseVisualStyleBackColor = true;
            this.editButton.Click += new EventHandler( this.OnEdit );
            //
            // deleteButton
            //
            this.deleteButton.Location = new Point( 368, 462 );
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new Size( 75, 27 );
            this.deleteButton.TabIndex = 0;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new EventHandler( this.OnDelete );
            //
            // mainLayoutPanel
            //
            this.mainLayoutPanel.Controls.Add( this.eventDataPanel );
            this.mainLayoutPanel.Controls.Add( this.managementPanel );
            this.mainLayoutPanel.Location = new Point( 0, 0 );
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            this.mainLayoutPanel.Size = new Size( 200, 100 );
            this.mainLayoutPanel.TabIndex = 0;
            //
            // dataGridViewTimeColumn1
            //
            this.dataGridViewTimeColumn1.HeaderText = "Start Time";
            this.dataGridViewTimeColumn1.Name = "dataGridViewTimeColumn1";
            this.dataGridViewTimeColumn1.Width = 150;
            //
            // dataGridViewTimeColumn2
            //
            this.dataGridViewTimeColumn2.HeaderText = "End Time";
            this.dataGridViewTimeColumn2.Name = "dataGridViewTimeColumn2";
            this.dataGridViewTimeColumn2.Width = 150;
            //
            // ISScheduledEventsView
            //
            this.BackColor = SystemColors.ActiveCaption;
            this.Controls.Add( this.mainLayoutPanel );
            this.Dock = DockStyle.Fill;
            this.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.SizeChanged += new EventHandler( this.OnSizeChanged );
            ( (ISupportInitialize) ( this.eventsGridView ) ).EndInit( );
            this.eventDataPanel.ResumeLayout( false );
            this.managementPanel.ResumeLayout( false );
            this.mainLayoutPanel.ResumeLayout( false );
            this.ResumeLayout( false );
        }

    }
}
