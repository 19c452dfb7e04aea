/*
 * Shows one person's vehicles in a grid and the selected vehicle's fields on a drawn data screen,
 * and lets the user add, edit and delete vehicles through the session's database calls.
 * OnTokenSelection sets the person and requests the list. The session's table event returns it,
 * and LoadVehicles fills the grid on the UI thread. Selecting a grid row requests that vehicle's
 * full row, which SetControlValues writes into the screen's field controls. Add and Edit set a
 * mode flag. Save gathers column and value lists from the controls and sends an add or update, and
 * the session's row events then reload the list. The field controls are kept in CustomControls,
 * which is handed to the drawer on each paint and read by every value exchange.
 */
#region Using Directives

using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.UIFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace CaldaVan.DesktopClient {

	public class VehiclePage : TabPage, ITokenManagementPage {

		#region Designer Fields

		private IContainer components;
		private FlowLayoutPanel flowLayoutPanel;
		private Panel vehicleDataPanel;
		private Panel vehicleGridPanel;
		private DataGridView vehicleGrid;
		private FlowLayoutPanel buttonPanel;
		private Button addButton;
		private Button editButton;
		private Button deleteButton;
		private Button saveButton;
		private Button cancelButton;
		private DataGridViewTextBoxColumn vehicleMakeColumn;
		private DataGridViewTextBoxColumn vehicleModelColumn;
		private DataGridViewTextBoxColumn vehiclePersonnelIDColumn;

		#endregion

		#region Public Delegates

		#endregion

		#region Public Delegate Instances

		/// <summary>
		/// Signatures used with BeginInvoke, so session event handlers can queue grid and control
		/// updates onto the page's UI thread instead of touching controls directly.
		/// </summary>
		public delegate void DeleteVehicleDelegate ( Guid vehicleID );
		public delegate void EnableVehicleControlsDelegate ( bool enabled );
		public delegate void LoadVehiclesDelegate ( DBTableArgs args );
		public delegate void SetControlValuesDelegate ( string tableName, List<ColumnInfo> columns, List<object> row );

		#endregion

		#region Public Events

		#endregion

		#region Public Properties

		public SessionInfo Session { get; set; }

		public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

		/// <summary>
		/// Screen description drawn into vehicleDataPanel; when null, the paint handler draws
		/// nothing and no field controls are set.
		/// </summary>
		public ISCardDataScreen VehicleDataScreen { get; private set; }

		/// <summary>
		/// Maps each drawn screen object to its live control. The value methods, the enable logic
		/// and the paint handler all read this one map.
		/// </summary>
		private Dictionary<ISScreenObject, CustomControl> CustomControls { get; set; }

		/// <summary>
		/// Person whose vehicles are listed; row add and update events for any other person are
		/// ignored.
		/// </summary>
		public Guid PersonnelID { get; set; }

		/// <summary>
		/// Vehicle whose details are shown or were last requested, or Guid.Empty for none. A
		/// single-row table result is applied only if its id equals this.
		/// </summary>
		public Guid VehicleID { get; set; }

		/// <summary>
		/// Mode flags set by OnAdd and OnEdit and cleared by OnSave and OnCancel.
		/// EnableVehicleControls derives every button state from them.
		/// </summary>
		public bool Adding { get; set; }

		public bool Editing { get; set; }

		private ISDraw Draw { get; set; }

		#endregion

		#region Private Methods

		#endregion

		#region Constructors and Finalizers

		/// <summary>
		/// InitializeComponent must run first because the handlers subscribed below touch the grid
		/// and buttons it creates. The four session events feed the list and detail loads for the
		/// life of the page.
		/// </summary>
		public VehiclePage ( SessionInfo session, ISCardDataScreen vehicleDataScreen, EventHandler<LogMessageArgs> outputDebugHandler )
			: base ( "Vehicles" ) {
			this.InitializeComponent ( );
			this.Session = session;
			this.OutputDebugHandler = outputDebugHandler;
			this.CustomControls = new Dictionary<ISScreenObject, CustomControl> ( );
			this.Session.DBTableData += this.OnDBTableData;
			this.Session.DBRowAdded += this.OnDBRowAdded;
			this.Session.DBRowUpdated += this.OnDBRowUpdated;
			this.Session.DBRowDeleted += this.OnDBRowDeleted;
			this.VehicleDataScreen = vehicleDataScreen;
			// The drawer is bound to the session given here and is reused on every paint.
			this.Draw = new ISDraw ( this.Session, true );
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Initializes the editor with the given session info.
		/// </summary>
		/// <param name="session">The current session.</param>
		public void Init ( SessionInfo session ) {
			this.Session = session;
		}

		public void OnCardSelection ( Guid personnelID, Guid tokenID ) {
		}

		#endregion

		#region Methods

		/// <summary>
		/// Fills the panel with the screen's background colour over its declared width and height,
		/// then draws each screen object, passing the shared control map.
		/// </summary>
		protected void OnVehicleDataPaint ( object sender, PaintEventArgs e ) {
			if ( this.VehicleDataScreen != null ) {
				SolidBrush backgroundColorBrush = new SolidBrush ( ISDraw.GetColor ( this.VehicleDataScreen.BackgroundColor ) );
				GraphicsPath backgroundColorBackRect = new GraphicsPath ( FillMode.Alternate );
				backgroundColorBackRect.AddRectangle ( new Rectangle ( 0, 0, (int)this.VehicleDataScreen.Width, (int)this.VehicleDataScreen.Height ) );
				e.Graphics.FillPath ( backgroundColorBrush, backgroundColorBackRect );
				backgroundColorBrush.Dispose ( );
				backgroundColorBackRect.Dispose ( );
				// Taken before drawing, so it records whether the map was empty when this paint
				// started.
				bool addControls = this.CustomControls.Count == 0;
				// The screen is locked while enumerated, so it is not changed mid-walk by code
				// that locks the same object.
				lock ( this.VehicleDataScreen ) {
					foreach ( ISScreenObject screenObject in this.VehicleDataScreen ) {
						this.Draw.Draw ( screenObject, e.Graphics, this.vehicleDataPanel, this.CustomControls, new Point ( 0, 0 ), -1, null );
					}
				}
				// On a paint that began with an empty map, clearing VehicleID makes
				// OnVehicleSelectionChanged see a change and request the selected row again. This
				// way, controls present after this paint get that vehicle's values and not stay
				// blank.
				if ( addControls && this.vehicleGrid.SelectedRows.Count > 0 ) {
					this.VehicleID = Guid.Empty;
					this.OnVehicleSelectionChanged ( this, new EventArgs ( ) );
				}
			}
		}

		/// <summary>
		/// The grid starts disabled in InitializeComponent; this call turns it on, whatever
		/// arguments it receives.
		/// </summary>
		public void EnableControls ( bool enabled, bool addingTokens, bool bulkModifying = false, Control control = null ) {
			this.vehicleGrid.Enabled = true;
		}

		/// <summary>
		/// Field controls follow the enabled argument. The buttons follow the mode flags. For
		/// example, idle with three rows gives Add, Edit and Delete on and Save and Cancel off,
		/// while adding or editing leaves only Save and Cancel on.
		/// </summary>
		public void EnableVehicleControls ( bool enabled ) {
			foreach ( CustomControl control in this.CustomControls.Values ) {
				control.SetEnabled ( enabled );
			}
			this.addButton.Enabled = !this.Adding && !this.Editing;
			// Edit also needs at least one grid row, so an empty list cannot enter edit mode.
			this.editButton.Enabled = !this.Adding && !this.Editing && this.vehicleGrid.Rows.Count > 0;
			this.deleteButton.Enabled = !this.Adding && !this.Editing;
			this.saveButton.Enabled = this.Adding || this.Editing;
			this.cancelButton.Enabled = this.Adding || this.Editing;
		}

		/// <summary>
		/// Session results may arrive on another thread, so grid and control updates are queued
		/// with BeginInvoke rather than done here.
		/// </summary>
		public void OnDBTableData ( object sender, DBTableArgs args ) {
			if ( args.Table != "AllVehicle" ) {
				return;
			}
			// The list query is told apart from the single-vehicle detail load by its query id.
			// The detail load is sent without one.
			if ( args.QueryID == "DCVehicleLoad" ) {
				this.BeginInvoke ( new LoadVehiclesDelegate ( this.LoadVehicles ), new object[] { args } );
				// Queued after LoadVehicles, so the button states are computed once the new rows
				// are in the grid, and the field controls are locked after each reload.
				this.BeginInvoke ( new EnableVehicleControlsDelegate ( this.EnableVehicleControls ), new object[] { false } );
			} else {
				for ( int i = 0 ; i < args.Columns.Count ; i++ ) {
					if ( args.Columns [ i ].Name == "id" ) {
						// Only the first row is checked. A reply for a vehicle the user has
						// already moved away from is dropped: if A is selected, then B, A's late
						// reply no longer matches VehicleID.
						if ( (Guid)args.Rows [ 0 ] [ i ] == this.VehicleID ) {
							this.BeginInvoke ( new SetControlValuesDelegate ( this.SetControlValues ), new object[] { "AllVehicle", args.Columns, args.Rows [ 0 ] } );
						}
					}
				}
			}
		}

		/// <summary>
		/// The new row's values are not used directly. If it belongs to the current person, the
		/// whole list is requested again, and the reply arrives through OnDBTableData.
		/// </summary>
		public void OnDBRowAdded ( object sender, DBRowArgs args ) {
			if ( args.Table == "AllVehicle" ) {
				for ( int i = 0 ; i < args.Columns.Count ; i++ ) {
					if ( args.Columns[i].Name == "personnel_id" ) {
						if ( (Guid) args.Values[i] == this.PersonnelID ) {
							this.Session.DBLoadRequest ( this.Session.Project.MainDatabase.ID, "DCVehicleLoad", "extra", "AllVehicle", new List<string> { "personnel_id", "id", "make", "model" }, new List<ColumnInfo> { new ColumnInfo ( "personnel_id", FieldType.Guid ) }, new List<object> { this.PersonnelID } );
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like OnDBRowAdded: an update for the current person triggers a fresh list load, so
		/// changed make or model text appears in the grid.
		/// </summary>
		public void OnDBRowUpdated ( object sender, DBRowArgs args ) {
			if ( args.Table == "AllVehicle" ) {
				for ( int i = 0 ; i < args.Columns.Count ; i++ ) {
					if ( args.Columns[i].Name == "personnel_id" ) {
						if ( (Guid) args.Values[i] == this.PersonnelID ) {
							this.Session.DBLoadRequest ( this.Session.Project.MainDatabase.ID, "DCVehicleLoad", "extra", "AllVehicle", new List<string> { "personnel_id", "id", "make", "model" }, new List<ColumnInfo> { new ColumnInfo ( "personnel_id", FieldType.Guid ) }, new List<object> { this.PersonnelID } );
						}
					}
				}
			}
		}

		/// <summary>
		/// Every delete in the table is passed on by vehicle id. DeleteVehicle simply finds no row
		/// when the vehicle is not in this person's list.
		/// </summary>
		public void OnDBRowDeleted ( object sender, DBRowArgs args ) {
			if ( args.Table == "AllVehicle" ) {
				for ( int i = 0 ; i < args.Columns.Count ; i++ ) {
					if ( args.Columns[i].Name == "id" ) {
						this.BeginInvoke ( new DeleteVehicleDelegate ( this.DeleteVehicle ), new object[]{ (Guid)args.Values[i] } );
					}
				}
			}
		}

		/// <summary>
		/// Stops at the first row whose Tag matches; when no row matches, the grid is left as it
		/// is.
		/// </summary>
		public void DeleteVehicle ( Guid vehicleID ) {
			for ( int i = 0 ; i < this.vehicleGrid.Rows.Count ; i++ ) {
				if ( (Guid)this.vehicleGrid.Rows[i].Tag == vehicleID ) {
					this.vehicleGrid.Rows.RemoveAt ( i );
					break;
				}
			}
		}

		/// <summary>
		/// Remembers the selected vehicle, rebuilds the grid from the result, then reselects that
		/// vehicle if it is still there.
		/// </summary>
		public void LoadVehicles ( DBTableArgs args ) {
			Guid curVehicleID = Guid.Empty;
			if ( this.vehicleGrid.SelectedRows.Count > 0 ) {
				curVehicleID = (Guid)this.vehicleGrid.SelectedRows [ 0 ].Tag;
			}
			// Ordinals are found by column name, so the result's column order does not matter. A
			// missing column keeps Int32.MaxValue and fails at indexing rather than reading a
			// wrong column.
			int personnelIDOrdinal = Int32.MaxValue;
			int vehicleIDOrdinal = Int32.MaxValue;
			int vehicleMakeOrdinal = Int32.MaxValue;
			int vehicleModelOrdinal = Int32.MaxValue;
			for ( int i = 0 ; i < args.Columns.Count ; i++ ) {
				switch ( args.Columns[i].Name ) {
				case "personnel_id":
					personnelIDOrdinal = i;
					break;
				case "id":
					vehicleIDOrdinal = i;
					break;
				case "make":
					vehicleMakeOrdinal = i;
					break;
				case "model":
					vehicleModelOrdinal = i;
					break;
				}
			}
			this.vehicleGrid.Rows.Clear ( );
			for ( int i = 0 ; i < args.Rows.Count ; i++ ) {
				Guid personnelID = (Guid) args.Rows[i][personnelIDOrdinal];
				Guid vehicleID = (Guid) args.Rows[i][vehicleIDOrdinal];
				string make = (string) args.Rows[i][vehicleMakeOrdinal];
				string model = (string) args.Rows[i][vehicleModelOrdinal];
				DataGridViewRow row = this.vehicleGrid.RowTemplate.Clone ( ) as DataGridViewRow;
				row.Tag = personnelID;
				// Cells follow the grid's column order: make, model, then the hidden personnel
				// column.
				row.CreateCells ( this.vehicleGrid, "vehicleMakeColumn", "vehicleModelColumn", "vehiclePersonnelIDColumn" );
				row.Cells [ 0 ].Value = make;
				row.Cells [ 1 ].Value = model;
				row.Cells [ 2 ].Tag = personnelID;
				// The row Tag ends as the vehicle id, which selection, delete, save and
				// DeleteVehicle all read back.
				row.Tag = vehicleID;
				this.vehicleGrid.Rows.Add ( row );
			}
			if ( this.vehicleGrid.Rows.Count > 0 ) {
				int vehicleRow = -1;
				// For example, if vehicle B was selected and the reload returns A, B, C, row 1 is
				// reselected. If B is gone, the code falls back to row 0.
				for ( int i = 0 ; i < this.vehicleGrid.Rows.Count ; i++ ) {
					if ( (Guid)this.vehicleGrid.Rows[i].Tag == curVehicleID ) {
						vehicleRow = i;
					}
				}
				if ( vehicleRow == -1 ) {
					vehicleRow = 0;
				}
				this.vehicleGrid.Rows [ vehicleRow ].Selected = true;
			} else {
				// With no rows there is no selection change to handle, so it is called directly;
				// that clears VehicleID and puts defaults in the field controls.
				this.OnVehicleSelectionChanged ( this, new EventArgs ( ) );
			}
		}

		/// <summary>
		/// A repeated selection of the same person sends no request, so the grid is reloaded only
		/// when the person changes.
		/// </summary>
		public void OnTokenSelection ( Guid personnelID, Guid tokenID ) {
			if ( this.PersonnelID != personnelID ) {
				this.PersonnelID = personnelID;
				this.Session.DBLoadRequest ( this.Session.Project.MainDatabase.ID, "DCVehicleLoad", "extra", "AllVehicle", new List<string> { "personnel_id", "id", "make", "model" }, new List<ColumnInfo> { new ColumnInfo ( "personnel_id", FieldType.Guid ) }, new List<object> { personnelID } );
			}
		}

		public void GetDatabaseColumns ( string tableName, List<string> columns ) {
		}

		/// <summary>
		/// Sends a detail request only when the selected vehicle differs from VehicleID, so
		/// reselecting the same row after a reload costs nothing.
		/// </summary>
		void OnVehicleSelectionChanged ( object sender, EventArgs e ) {
			if ( this.vehicleGrid.SelectedRows.Count > 0 ) {
				Guid vehicleID = (Guid)this.vehicleGrid.SelectedRows[0].Tag;
				if ( this.VehicleID != vehicleID ) {
					this.VehicleID = vehicleID;
					// The columns requested are every field of the "Vehicle" table node in the
					// main database, so fields added to that schema appear on the data screen
					// without code changes here.
					ISDBTable tableNode = this.Session.Project.MainDatabase.FindChild<ISDBTable> ( "Vehicle", true );
					List<string> columns = new List<string> ( );
					foreach ( ISDBField field in tableNode ) {
						columns.Add ( field.FieldName );
					}
					// The reply comes back through OnDBTableData's non-list branch and reaches
					// SetControlValues only if VehicleID still matches.
					this.Session.DBLoadRequest ( this.Session.Project.MainDatabase.ID, "AllVehicle", columns, new List<ColumnInfo> { new ColumnInfo ( "id", FieldType.Guid ) }, new List<object> { vehicleID } );
				}
			} else {
				// With no selection, the controls show the same defaults that Add starts from.
				this.VehicleID = Guid.Empty;
				List<ColumnInfo> columns = new List<ColumnInfo> ( );
				List<object> row = new List<object> ( );
				this.GetDefaultValues ( "AllVehicle", columns, row );
				this.SetControlValues ( "AllVehicle", columns, row );
			}
		}

		/// <summary>
		/// Matches each field control to a column by field name, for controls whose field belongs
		/// to the named table. Controls with no matching column keep their value.
		/// </summary>
		public void SetControlValues ( string tableName, List<ColumnInfo> columns, List<object> row ) {
			if ( tableName == "AllVehicle" ) {
				foreach ( CustomControl control in this.CustomControls.Values ) {
					if ( control.ScreenObject is ISDBFieldControl ) {
						ISDBFieldControl fieldNode = control.ScreenObject as ISDBFieldControl;
						if ( fieldNode.DBField != null && fieldNode.DBField.Parent.Table == tableName ) {
							for ( int i = 0 ; i < columns.Count ; i++ ) {
								if ( columns[i].Name == fieldNode.DBField.FieldName ) {
									// The control is enabled only for the duration of SetValue and
									// then restored, so filling values never changes whether the
									// user can edit it.
									bool enabled = control.Enabled;
									control.Enabled = true;
									control.SetValue ( DatabaseMessageBase.GetValueOrDefault ( columns [ i ], row [ i ] ) );
									control.Enabled = enabled;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends one column and one value per field control, in the map's enumeration order,
		/// after whatever the caller already added. The two lists stay parallel, so column i
		/// describes value i.
		/// </summary>
		public void GetControlValues ( string tableName, List<ColumnInfo> columns, List<object> row, bool searching = false ) {
			if ( tableName == "AllVehicle" ) {
				foreach ( CustomControl control in this.CustomControls.Values ) {
					if ( control.ScreenObject is ISDBFieldControl ) {
						ISDBFieldControl fieldNode = control.ScreenObject as ISDBFieldControl;
						columns.Add ( new ColumnInfo ( fieldNode.DBField.FieldName, fieldNode.DBField.FieldType ) );
						if ( fieldNode.ControlType != DBControlType.ComboBox ) {
							row.Add ( control.GetValue ( ) );
						} else {
							ComboBox comboBox = (ComboBox)(control as DatabaseField).EditControl;
							// With nothing chosen, the first item's value is sent, so a combo box
							// must hold at least one item.
							if ( comboBox.SelectedItem == null ) {
								row.Add ( ( (ComboItem)comboBox.Items [ 0 ] ).Value );
							} else {
								row.Add ( ( (ComboItem)comboBox.SelectedItem ).Value );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the same parallel lists as GetControlValues, but with each column's default value
		/// instead of the user's input. Combo boxes default to their first item.
		/// </summary>
		public void GetDefaultValues ( string tableName, List<ColumnInfo> columns, List<object> row ) {
			if ( tableName == "AllVehicle" ) {
				foreach ( CustomControl control in this.CustomControls.Values ) {
					if ( control.ScreenObject is ISDBFieldControl ) {
						ISDBFieldControl fieldNode = control.ScreenObject as ISDBFieldControl;
						if ( fieldNode.DBField != null ) {
							if ( fieldNode.DBField.Parent.Table == tableName ) {
								ColumnInfo columnInfo = new ColumnInfo ( fieldNode.DBField.FieldName, fieldNode.DBField.FieldType );
								columns.Add ( columnInfo );
								if ( fieldNode.ControlType != DBControlType.ComboBox ) {
									row.Add ( DatabaseMessageBase.GetDefaultValue ( columnInfo ) );
								} else {
									ComboBox comboBox = (ComboBox)(control as DatabaseField).EditControl;
									row.Add ( ( (ComboItem)comboBox.Items [ 0 ] ).Value );
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Defaults are written to the controls before the flag is set, so the enable call below
		/// sees adding mode and opens the fields for input.
		/// </summary>
		void OnAdd ( object sender, EventArgs args ) {
			List<ColumnInfo> columns = new List<ColumnInfo> ( );
			List<object> row = new List<object> ( );
			this.GetDefaultValues ( "AllVehicle", columns, row );
			this.SetControlValues ( "AllVehicle", columns, row );
			this.Adding = true;
			this.EnableVehicleControls ( true );
		}

		void OnEdit ( object sender, EventArgs args ) {
			this.Editing = true;
			this.EnableVehicleControls ( true );
		}

		/// <summary>
		/// Columns and values are built in step: id and personnel_id first, then every field
		/// control through GetControlValues.
		/// </summary>
		void OnSave ( object sender, EventArgs args ) {
			if ( this.Adding ) {
				List<ColumnInfo> columns = new List<ColumnInfo> ( );
				List<object> row = new List<object> ( );
				columns.Add ( new ColumnInfo ( "id", FieldType.Guid ) );
				// A new vehicle gets a fresh id here. The grid gains it only when the row-added
				// event triggers a reload.
				row.Add ( Guid.NewGuid ( ) );
				columns.Add ( new ColumnInfo ( "personnel_id", FieldType.Guid ) );
				row.Add ( this.PersonnelID );
				this.GetControlValues ( "AllVehicle", columns, row, false );
				this.Session.DBAddRow ( this.Session.Project.MainDatabase.ID, "extra", "AllVehicle", columns, row );
			} else {
				List<ColumnInfo> columns = new List<ColumnInfo> ( );
				List<object> row = new List<object> ( );
				columns.Add ( new ColumnInfo ( "id", FieldType.Guid ) );
				// Edit mode assumes a selected grid row; its Tag supplies the id of the vehicle
				// being updated.
				row.Add ( (Guid)this.vehicleGrid.SelectedRows [ 0 ].Tag );
				// The person goes with the update too, so OnDBRowUpdated reloads the grid.
				columns.Add ( new ColumnInfo ( "personnel_id", FieldType.Guid ) );
				row.Add ( this.PersonnelID );
				this.GetControlValues ( "AllVehicle", columns, row, false );
				this.Session.DBUpdateRow ( this.Session.Project.MainDatabase.ID, "extra", "AllVehicle", columns, row );
			}
			// The flags are cleared and the controls locked right after sending, without waiting
			// for the server to reply.
			this.Adding = false;
			this.Editing = false;
			this.EnableVehicleControls ( false );
		}

		void OnCancel ( object sender, EventArgs args ) {
			this.Adding = false;
			this.Editing = false;
			this.EnableVehicleControls ( false );
		}

		/// <summary>
		/// The server is asked to delete the selected vehicle by id. The grid row is removed only
		/// when the row-deleted event comes back.
		/// </summary>
		void OnDelete ( object sender, EventArgs args ) {
			if ( this.vehicleGrid.SelectedRows.Count == 0 ) {
				return;
			}
			DataGridViewRow row = this.vehicleGrid.SelectedRows [ 0 ];
			DialogResult result = MessageBox.Show ( DesktopClientForm.MainForm, "Are you sure you want to delete this vehicle?", "Confirm Vehicle Delete", MessageBoxButtons.YesNo );
			if ( result == DialogResult.Yes ) {
				this.Session.DBDeleteRow ( this.Session.Project.MainDatabase.ID, "AllVehicle", new List<ColumnInfo> { new ColumnInfo ( "id", FieldType.Guid ) }, new List<object> { (Guid)row.Tag } );
			}
		}

		public void OnNodeAdded ( uint objectID ) {
		}

		public void OnNodeDeleting ( uint objectID ) {
		}

		public void OnNodeDeleted ( uint objectID ) {
		}

		public void OnNodeChanged ( uint objectID ) {
		}

		/// <summary>
		/// Disposes the designer container, then the base tab page.
		/// </summary>
		protected override void Dispose ( bool disposing ) {
			if ( disposing && (this.components != null) ) {
				this.components.Dispose ( );
			}
			base.Dispose ( disposing );
		}

		/// <summary>
		/// Stacks the drawn data panel (500 by 265) above the grid panel in a filling flow layout.
		/// The grid panel holds the grid and, below it, the button row. Layout is suspended while
		/// the controls are built and resumed at the end.
		/// </summary>
		private void InitializeComponent ( ) {
			DataGridViewCellStyle makeCellStyle = new DataGridViewCellStyle ( );
			DataGridViewCellStyle modelCellStyle = new DataGridViewCellStyle ( );
			this.vehicleDataPanel = new Panel ( );
			this.vehicleGridPanel = new Panel ( );
			this.vehicleGrid = new DataGridView ( );
			this.vehicleMakeColumn = new DataGridViewTextBoxColumn ( );
			this.vehicleModelColumn = new DataGridViewTextBoxColumn ( );
			this.vehiclePersonnelIDColumn = new DataGridViewTextBoxColumn ( );
			this.buttonPanel = new FlowLayoutPanel ( );
			this.addButton = new Button ( );
			this.editButton = new Button ( );
			this.saveButton = new Button ( );
			this.cancelButton = new Button ( );
			this.deleteButton = new Button ( );
			this.flowLayoutPanel = new FlowLayoutPanel ( );
			this.vehicleGridPanel.SuspendLayout ( );
			( (ISupportInitialize)this.vehicleGrid ).BeginInit ( );
			this.buttonPanel.SuspendLayout ( );
			this.flowLayoutPanel.SuspendLayout ( );
			this.SuspendLayout ( );
			//
			// vehicleDataPanel
			//
			this.vehicleDataPanel.Location = new Point ( 3, 3 );
			this.vehicleDataPanel.Name = "vehicleDataPanel";
			this.vehicleDataPanel.Size = new Size ( 500, 265 );
			this.vehicleDataPanel.TabIndex = 0;
			// Painting this panel is what draws the data screen and its field controls.
			this.vehicleDataPanel.Paint += new PaintEventHandler ( this.OnVehicleDataPaint );
			//
			// vehicleGridPanel
			//
			this.vehicleGridPanel.Controls.Add ( this.vehicleGrid );
			this.vehicleGridPanel.Controls.Add ( this.buttonPanel );
			this.vehicleGridPanel.Location = new Point ( 3, 274 );
			this.vehicleGridPanel.Name = "vehicleGridPanel";
			this.vehicleGridPanel.Size = new Size ( 500, 185 );
			this.vehicleGridPanel.TabIndex = 1;
			//
			// vehicleGrid
			//
			this.vehicleGrid.AllowUserToAddRows = false;
			this.vehicleGrid.AllowUserToDeleteRows = false;
			this.vehicleGrid.AllowUserToResizeColumns = false;
			this.vehicleGrid.AllowUserToResizeRows = false;
			this.vehicleGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.vehicleGrid.Columns.AddRange ( new DataGridViewColumn[] { this.vehicleMakeColumn, this.vehicleModelColumn, this.vehiclePersonnelIDColumn } );
			// Cells cannot be edited in the grid; all editing goes through the data screen
			// controls.
			this.vehicleGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.vehicleGrid.Enabled = false;
			this.vehicleGrid.Location = new Point ( 2, 2 );
			// Single, full-row selection, so SelectedRows[0] is the one selected vehicle wherever
			// the code reads it.
			this.vehicleGrid.MultiSelect = false;
			this.vehicleGrid.Name = "vehicleGrid";
			this.vehicleGrid.RowHeadersVisible = false;
			this.vehicleGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.vehicleGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.vehicleGrid.Size = new Size ( 496, 125 );
			this.vehicleGrid.TabIndex = 0;
			this.vehicleGrid.SelectionChanged += new EventHandler ( this.OnVehicleSelectionChanged );
			//
			// vehicleMakeColumn
			//
			makeCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			this.vehicleMakeColumn.DefaultCellStyle = makeCellStyle;
			this.vehicleMakeColumn.HeaderText = "Make";
			this.vehicleMakeColumn.Name = "vehicleMakeColumn";
			// The two visible columns are 246 wide each, 492 in all, which fits the 496-wide grid.
			this.vehicleMakeColumn.Width = 246;
			//
			// vehicleModelColumn
			//
			modelCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			this.vehicleModelColumn.DefaultCellStyle = modelCellStyle;
			this.vehicleModelColumn.HeaderText = "Model";
			this.vehicleModelColumn.Name = "vehicleModelColumn";
			this.vehicleModelColumn.Width = 246;
			//
			// vehiclePersonnelIDColumn
			//
			this.vehiclePersonnelIDColumn.HeaderText = "Personnel ID";
			this.vehiclePersonnelIDColumn.Name = "vehiclePersonnelIDColumn";
			this.vehiclePersonnelIDColumn.ReadOnly = true;
			// Hidden, read-only column whose cells carry the person id in their Tag.
			this.vehiclePersonnelIDColumn.Visible = false;
			//
			// buttonPanel
			//
			this.buttonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.buttonPanel.Controls.Add ( this.addButton );
			this.buttonPanel.Controls.Add ( this.editButton );
			this.buttonPanel.Controls.Add ( this.saveButton );
			this.buttonPanel.Controls.Add ( this.cancelButton );
			this.buttonPanel.Controls.Add ( this.deleteButton );
			this.buttonPanel.Location = new Point ( 0, 128 );
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new Size ( 500, 30 );
			this.buttonPanel.TabIndex = 1;
			//
			// addButton
			//
			this.addButton.Enabled = false;
			this.addButton.Location = new Point ( 3, 3 );
			this.addButton.Name = "addButton";
			this.addButton.Size = new Size ( 75, 23 );
			this.addButton.TabIndex = 0;
			this.addButton.Text = "Add";
			this.addButton.Click += new EventHandler ( this.OnAdd );
			//
			// editButton
			//
			this.editButton.Enabled = false;
			this.editButton.Location = new Point ( 84, 3 );
			this.editButton.Name = "editButton";
			this.editButton.Size = new Size ( 75, 23 );
			this.editButton.TabIndex = 1;
			this.editButton.Text = "Edit";
			this.editButton.Click += new EventHandler ( this.OnEdit );
			//
			// saveButton
			//
			this.saveButton.Enabled = false;
			this.saveButton.Location = new Point ( 165, 3 );
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new Size ( 75, 23 );
			this.saveButton.TabIndex = 2;
			this.saveButton.Text = "Save";
			this.saveButton.Click += new EventHandler ( this.OnSave );
			//
			// cancelButton
			//
			this.cancelButton.Enabled = false;
			this.cancelButton.Location = new Point ( 246, 3 );
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size ( 75, 23 );
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new EventHandler ( this.OnCancel );
			//
			// deleteButton
			//
			this.deleteButton.Enabled = false;
			this.deleteButton.Location = new Point ( 327, 3 );
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new Size ( 75, 23 );
			this.deleteButton.TabIndex = 4;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new EventHandler ( this.OnDelete );
			//
			// flowLayoutPanel
			//
			this.flowLayoutPanel.Controls.Add ( this.vehicleDataPanel );
			this.flowLayoutPanel.Controls.Add ( this.vehicleGridPanel );
			this.flowLayoutPanel.Dock = DockStyle.Fill;
			this.flowLayoutPanel.Location = new Point ( 0, 0 );
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			this.flowLayoutPanel.Size = new Size ( 200, 100 );
			this.flowLayoutPanel.TabIndex = 0;
			//
			// VehiclePage
			//
			this.Controls.Add ( this.flowLayoutPanel );
			this.Dock = DockStyle.Fill;
			this.vehicleGridPanel.ResumeLayout ( false );
			( (ISupportInitialize)this.vehicleGrid ).EndInit ( );
			this.buttonPanel.ResumeLayout ( false );
			this.flowLayoutPanel.ResumeLayout ( false );
			this.ResumeLayout ( false );
		}

		#endregion
	}

}// end of namespace
