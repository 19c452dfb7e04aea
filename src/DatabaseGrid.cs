/*
 * Shows a database table's rows in a read-only DataGridView and runs add, edit, delete, search,
 * filter, sort and bulk-modify commands through the session and the live view's grid controls.
 * Init builds one column per listed field and adds any primary key of the table that is not
 * already listed, tagging each column with its DBField. LoadGridData then fills both the grid and
 * Rows in that column order. Commands arrive through OnDBGridMessage, and the Adding, Editing,
 * Searching and BulkModifying flags gate one another while the grid is disabled for input.
 * RowAdded, RowUpdated and RowDeleted apply change notifications for the same schema and table,
 * finding rows by primary key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.DesktopClient
{
  /// <summary>
  /// A grid control that holds parallel state: Grid rows and the Rows lists share indexes, and
  /// every Rows entry has one value per grid column, in grid column order.
  /// </summary>
  public class DatabaseGrid : CustomControl
  {
    private IContainer components;

    /// <summary>
    /// Supplies the field list, the column infos and the table; it is set from the screen object in
    /// the constructor.
    /// </summary>
    public ISDBGridControl DBGridControl { get; set; }

    private DataGridView Grid { get; set; }

    public bool Editing { get; set; }

    public bool Adding { get; set; }

    public bool Searching { get; set; }

    public bool BulkModifying { get; set; }

    public List<ColumnInfo> Columns { get; set; }

    /// <summary>
    /// One list per grid row, replaced on every LoadGridData; a grid row index picks the same entry
    /// here.
    /// </summary>
    public List<List<object>> Rows { get; set; }

    /// <summary>
    /// Read through DBGridControl each time, so it follows whatever table the grid control
    /// currently holds.
    /// </summary>
    public ISDBTable Table { get { return DBGridControl.Table; } }

    /// <summary>
    /// Filter commands add to this list and the Filter command sends it. Init, RemoveFilterActions
    /// and a closing OnSearch all reset it.
    /// </summary>
    public List<FilterBy> FilterActions { get; set; }

    /// <summary>
    /// Set by BeginFilter and kept only for alpha or numeric fields; while it is null, filter
    /// commands are ignored.
    /// </summary>
    public ISDBField FilterField { get; set; }

    public DatabaseGrid(SessionInfo session, ISScreenObject screenObject)
      : base(session, screenObject)
    {
      // The grid is created and added before Init, because AddColumn adds its columns to Grid.
      InitializeComponent();
      DBGridControl = screenObject as ISDBGridControl;
      Grid = new DataGridView();
      Grid.AutoGenerateColumns = false;
      Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
      Grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      Grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
      Grid.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      Grid.RowHeadersDefaultCellStyle.Padding = new Padding(0);
      Grid.RowHeadersWidth = 60;
      Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      Grid.AllowUserToAddRows = false;
      Grid.AllowUserToDeleteRows = false;
      Grid.AllowUserToOrderColumns = false;
      Grid.AllowUserToResizeColumns = true;
      Grid.AllowUserToResizeRows = false;
      Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
      Grid.MultiSelect = true;
      // The first data request waits until the grid has a window handle.
      Grid.HandleCreated += OnHandleCreated;
      Grid.SelectionChanged += OnSelectionChanged;
      Grid.Dock = DockStyle.Fill;
      Controls.Add(Grid);

      Init();
      // The false argument has no effect, because SetEnabled recomputes the value. With no add or
      // edit under way, the control is enabled unless its parent is a DesignPanel.
      SetEnabled(false, null);
    }

    /// <summary>
    /// Rebuilds every column from scratch and also drops any pending filter actions, so a refresh
    /// discards filters that were built but not sent.
    /// </summary>
    public void Init()
    {
      Grid.Columns.Clear();
      FilterActions = new List<FilterBy>();
      Columns = DBGridControl.GetColumns();
      foreach (DBField f in DBGridControl.DBFields)
      {
        AddColumn(f);
      }

      // Every primary key of the table gets a grid column, so FindRow and OnBulkModify can read
      // key values even when the key is not among the listed fields.
      if (DBGridControl.Table != null)
      {
        foreach (ISDBField field in DBGridControl.Table)
        {
          if (field.IsPrimaryKey)
          {
            bool found = false;
            foreach (DBField dbField in DBGridControl.DBFields)
            {
              // A key counts as listed when any listed field's Name equals the key's FieldName.
              found |= dbField.Field != null && dbField.Field.Name == field.FieldName;
            }

            if (!found)
            {
              AddColumn(new DBField(field, 0, false, null));
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds one read-only column for a supported field type and adds nothing for a null Field or
    /// any other type. The Tag holds the DBField that LoadGridData, LoadRowData, FindRow and
    /// OnBulkModify read back, and values are edited in the live view's controls, not in the grid.
    /// </summary>
    public void AddColumn(DBField dbField)
    {
      if (dbField.Field != null)
      {
        // Widths are raised to the column's minimum, which DataGridView enforces by throwing; the
        // hidden key columns ask for 0.
        switch (dbField.Field.FieldType)
        {
          case FieldType.Duration:
          case FieldType.Time:
            DataGridViewTimeColumn timeCol = new DataGridViewTimeColumn();
            timeCol.Name = dbField.Field.Name;
            timeCol.HeaderText = dbField.Field.Name;
            timeCol.Width = Math.Max(dbField.Width, timeCol.MinimumWidth);
            timeCol.DataPropertyName = dbField.Field.Name;
            timeCol.ReadOnly = true;
            timeCol.Visible = dbField.Visible;
            timeCol.Tag = dbField;
            Grid.Columns.Add(timeCol);
            break;
          // Single-byte unsigned fields are shown as check boxes.
          case FieldType.UINT8:
            DataGridViewCheckBoxColumn checkBoxCol = new DataGridViewCheckBoxColumn();
            checkBoxCol.Name = dbField.Field.Name;
            checkBoxCol.HeaderText = dbField.Field.Name;
            checkBoxCol.Width = Math.Max(dbField.Width, checkBoxCol.MinimumWidth);
            checkBoxCol.DataPropertyName = dbField.Field.Name;
            checkBoxCol.ReadOnly = true;
            checkBoxCol.Visible = dbField.Visible;
            checkBoxCol.Tag = dbField;
            Grid.Columns.Add(checkBoxCol);
            break;
          case FieldType.Guid: // uuid keys, kept in hidden columns like the other keys
          case FieldType.Alpha:
            DataGridViewTextBoxColumn alphaCol = new DataGridViewTextBoxColumn();
            alphaCol.Name = dbField.Field.Name;
            alphaCol.HeaderText = dbField.Field.Name;
            alphaCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            alphaCol.Width = Math.Max(dbField.Width, alphaCol.MinimumWidth);
            alphaCol.DataPropertyName = dbField.Field.Name;
            alphaCol.ReadOnly = true;
            alphaCol.Visible = dbField.Visible;
            alphaCol.Tag = dbField;
            Grid.Columns.Add(alphaCol);
            break;
          case FieldType.INT8:
          case FieldType.INT16:
          case FieldType.UINT16:
          case FieldType.INT32:
          case FieldType.UINT32:
          case FieldType.Float:
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = dbField.Field.Name;
            col.HeaderText = dbField.Field.Name;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            col.Width = Math.Max(dbField.Width, col.MinimumWidth);
            col.DataPropertyName = dbField.Field.Name;
            col.ReadOnly = true;
            col.Visible = dbField.Visible;
            col.Tag = dbField;
            Grid.Columns.Add(col);
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Pushes the selected row into the live view's bound controls only when exactly one row is
    /// selected and that row has an entry in Rows; multi-row selections push nothing.
    /// </summary>
    internal void OnSelectionChanged(object sender, EventArgs e)
    {
      if (Grid.SelectedRows.Count == 1 && Rows != null && Grid.SelectedRows[0].Index < Rows.Count)
      {
        DesktopClientForm.MainForm.LiveView.UpdateDBGridControls(DBGridControl, Columns, Rows[Grid.SelectedRows[0].Index]);
      }
    }

    public override void RefreshControl(Rectangle newRect)
    {
      // Init rebuilds the columns, and RequestGridData then asks the session for data again.
      base.RefreshControl(newRect);
      Init();
      Grid.Invalidate();
      RequestGridData();
    }

    /// <summary>
    /// Ignores the incoming value. A control is enabled only when no add or edit is under way and
    /// the parent is not a DesignPanel, and the same value is applied down through every child
    /// control.
    /// </summary>
    public override void SetEnabled(bool enabled, Control control = null)
    {
      enabled = !Editing && !Adding && !(Parent is DesignPanel);
      ControlCollection controls = Controls;
      if (control == null)
      {
        Enabled = enabled;
      }
      else
      {
        control.Enabled = enabled;
        // On recursive calls the children of the given control are walked, rather than this
        // control's own Controls.
        controls = control.Controls;
      }

      foreach (Control c in controls)
      {
        SetEnabled(enabled, c);
      }
    }

    public delegate void LoadGridDataDelegate(List<ColumnInfo> columns, List<List<object>> rows);
    /// <summary>
    /// For each incoming row and each grid column, takes the value whose column name equals the
    /// column's FieldName, or null if none does. For example, grid columns [Name, ID] with incoming
    /// columns [ID, Name, Age] and values [7, "a", 30] give the row ["a", 7], and Age is dropped.
    /// Each value goes into the cell's Value, the cell's Tag and the Rows entry.
    /// </summary>
    public void LoadGridData(List<ColumnInfo> columns, List<List<object>> rows)
    {
      Rows = new List<List<object>>();
      Grid.SuspendLayout();
      Grid.Rows.Clear();
      for (int i = 0; i < rows.Count; ++i)
      {
        DataGridViewRow dataGridRow = new DataGridViewRow();
        List<object> row = new List<object>();
        // The grid row keeps its entry of Rows, so Rows can follow the grid when it is sorted.
        dataGridRow.Tag = row;
        foreach (DataGridViewColumn column in Grid.Columns)
        {
          DBField dbField = (DBField)column.Tag;
          object data = null;
          for (int j = 0; j < columns.Count; j++)
          {
            if (dbField.Field != null && columns[j].Name == dbField.Field.FieldName)
            {
              data = rows[i][j];
              break;
            }
          }

          DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
          cell.Value = data;
          // The cell Tag keeps the raw value, which OnBulkModify reads as a key value.
          cell.Tag = data;
          dataGridRow.Cells.Add(cell);
          row.Add(data);
        }  ////All Columns

        Grid.Rows.Add(dataGridRow);

        string rowNumber = (i + 1).ToString();
        Grid.Rows[i].HeaderCell.Value = rowNumber; //// Insert the row number as the row header 
        Rows.Add(row);
      }

      if (Grid.Rows.Count > 0)
      {
        // After a load the first row is selected, and the explicit call below pushes it to the
        // live view; an empty load pushes nothing.
        Grid.Rows[0].Selected = true;
      }

      Grid.ResumeLayout();
      OnSelectionChanged(this, new EventArgs());
    }

    /// <summary>
    /// Works out a target index, where -1 means no move. PrevRow from row 0 gives -1, and NextRow
    /// on the last row leaves -1, so both stay put. The target then replaces the whole selection.
    /// </summary>
    public void SelectRow(DBGridMessage dbGridMessage)
    {
      int index = -1;
      switch (dbGridMessage.Command)
      {
        case DBGridMessage.CommandType.FirstRow:
          if (Grid.Rows.Count > 0)
          {
            index = 0;
          }
          break;
        case DBGridMessage.CommandType.PrevRow:
          if (Grid.SelectedRows.Count > 0)
          {
            index = Grid.SelectedRows[0].Index - 1;
          }
          break;
        case DBGridMessage.CommandType.NextRow:
          if (Grid.SelectedRows.Count > 0 && Grid.SelectedRows[0].Index < Grid.Rows.Count - 1)
          {
            index = Grid.SelectedRows[0].Index + 1;
          }
          break;
        case DBGridMessage.CommandType.LastRow:
          if (Grid.Rows.Count > 0)
          {
            index = Grid.Rows[Grid.Rows.Count - 1].Index;
          }
          break;
      }

      if (index != -1 && index < Grid.Rows.Count)
      {
        foreach (DataGridViewRow dataGridViewRow in Grid.SelectedRows)
        {
          dataGridViewRow.Selected = false;
        }

        Grid.Rows[index].Selected = true;
        int firstDisplayedRowIndex = Grid.FirstDisplayedScrollingRowIndex;
        int displayedRowCount = Grid.DisplayedRowCount(false);
        // Scrolls only when the target is outside the visible block; moving down puts the target
        // on the bottom row, clamped at 0.
        if (index < firstDisplayedRowIndex)
        {
          Grid.FirstDisplayedScrollingRowIndex = index;
        }
        else if (index >= firstDisplayedRowIndex + displayedRowCount)
        {
          // For example, with rows 10 to 14 displayed (first 10, count 5) and a target of 15, the
          // new first row is 15 - 5 + 1 = 11, so row 15 becomes the bottom visible row.
          int newFirstDisplayedRowIndex = index - displayedRowCount + 1;
          if (newFirstDisplayedRowIndex < 0)
          {
            newFirstDisplayedRowIndex = 0;
          }

          Grid.FirstDisplayedScrollingRowIndex = newFirstDisplayedRowIndex;
        }
      }
    }

    public void OnDBGridMessage(DBGridMessage dbGridMessage)
    {
      // The target node is looked up once. Filter commands use it as the value to compare with,
      // and OrderBy uses it as the field to sort by.
      ISObject obj = Session.Project.FindNodeByID(dbGridMessage.TargetID);
      switch (dbGridMessage.Command)
      {
        case DBGridMessage.CommandType.FirstRow:
        case DBGridMessage.CommandType.PrevRow:
        case DBGridMessage.CommandType.NextRow:
        case DBGridMessage.CommandType.LastRow:
          SelectRow(dbGridMessage);
          break;
        case DBGridMessage.CommandType.Add:
          OnAdd();
          break;
        case DBGridMessage.CommandType.Edit:
          OnEdit();
          break;
        case DBGridMessage.CommandType.Delete:
          OnDelete();
          break;
        case DBGridMessage.CommandType.Cancel:
          OnCancel();
          break;
        case DBGridMessage.CommandType.Save:
          OnSave();
          break;
        case DBGridMessage.CommandType.Search:
          OnSearch();
          break;
        case DBGridMessage.CommandType.BulkModify:
          OnBulkModify();
          break;
        case DBGridMessage.CommandType.RemoveFilterActions:
          FilterActions.Clear();
          FilterField = null;
          break;
        case DBGridMessage.CommandType.BeginFilter:
          FilterField = Session.Project.FindNode<ISDBField>(dbGridMessage.TargetID);
          // A field that is neither alpha nor numeric is dropped, so the filter commands that
          // follow it are ignored.
          if (FilterField != null && !FilterField.IsAlpha && !FilterField.IsNumeric)
          {
            FilterField = null;
          }
          break;
        case DBGridMessage.CommandType.FilterEqual:
        case DBGridMessage.CommandType.FilterNotEqual:
        case DBGridMessage.CommandType.FilterGreaterThan:
        case DBGridMessage.CommandType.FilterLessThan:
        case DBGridMessage.CommandType.FilterGreaterThanEqual:
        case DBGridMessage.CommandType.FilterLessThanEqual:
        case DBGridMessage.CommandType.FilterNotNull:
        case DBGridMessage.CommandType.FilterNull:
          // Filters accumulate until a Filter command sends them; a filter without a chosen field
          // or a found target is skipped.
          if (FilterField != null && obj != null)
          {
            FilterActions.Add(new FilterBy(FilterField, obj, dbGridMessage.Command));
          }
          break;
        case DBGridMessage.CommandType.OrderBy:
          if (obj is ISDBField)
          {
            for (int i = 0; i < Grid.Columns.Count; i++)
            {
              // Columns are matched by header text, which AddColumn sets to the field's Name. The
              // sort is always ascending.
              if (Grid.Columns[i].HeaderText == obj.Name)
              {
                Grid.Sort(Grid.Columns[i], ListSortDirection.Ascending);
                // Rows is put in the grid's new order, so a grid index still picks its own row.
                for (int r = 0; r < Grid.Rows.Count; r++)
                {
                  Rows[r] = (List<object>)Grid.Rows[r].Tag;
                }
              }
            }
          }
          break;
        case DBGridMessage.CommandType.Filter:
          // Sends the accumulated filters to the session; they stay in FilterActions after the
          // request is sent.
          Session.RequestDBGridData(DBGridControl, FilterActions);
          break;
      }
    }

    /// <summary>
    /// Starts an add unless an edit is under way. The grid is disabled, and the live view's
    /// controls are cleared and enabled for a new row that OnSave later collects.
    /// </summary>
    public void OnAdd()
    {
      if (!Editing)
      {
        Adding = true;
        Grid.Enabled = false;
        DesktopClientForm.MainForm.LiveView.ClearGridControls(DBGridControl);
        DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, true);
      }
    }

    public void OnEdit()
    {
      // Needs exactly one selected row. The grid is disabled so that the selection stays fixed
      // until OnSave reads SelectedRows[0].
      if (!Adding && Grid.SelectedRows.Count == 1)
      {
        Editing = true;
        Grid.Enabled = false;
        DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, true);
      }
    }

    public void OnDelete()
    {
      // Sends the selected row's Rows entry together with Columns after confirmation. The grid is
      // not changed here; RowDeleted removes a row when a matching deletion is reported.
      if (Grid.SelectedRows.Count == 1 && MessageBox.Show("Are you sure you want to delete this row?", "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        Session.DeleteDBGridControlData(DBGridControl, Columns, Rows[Grid.SelectedRows[0].Index]);
      }
    }

    /// <summary>
    /// Leaves every mode and re-pushes the selected row, which replaces whatever was typed into the
    /// live view's controls.
    /// </summary>
    public void OnCancel()
    {
      Adding = false;
      Editing = false;
      Searching = false;
      BulkModifying = false;
      Grid.Enabled = true;
      DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, false);
      OnSelectionChanged(this, new EventArgs());
    }

    public void OnSave()
    {
      // Only an add or an edit is saved; at any other time, searching among them, there is no
      // row to save.
      if (!Adding && !Editing)
      {
        return;
      }

      // An edit starts from the list held in Rows, not a copy. An add starts empty and is padded
      // with one null per entry of Columns.
      List<object> row = Editing ? Rows[Grid.SelectedRows[0].Index] : new List<object>();
      if (row.Count == 0)
      {
        for (int i = 0; i < Columns.Count; i++)
        {
          row.Add(null);
        }
      }

      DesktopClientForm.MainForm.LiveView.GetGridControlValues(DBGridControl, row);
      List<ColumnInfo> columns = new List<ColumnInfo>();
      // Columns is copied, so removing entries below leaves the Columns field intact.
      columns.AddRange(Columns);
      int index = 0;
      while (index < columns.Count)
      {
        // Null values are either dropped or defaulted, and index advances only when nothing is
        // removed. For example, an add with Columns [ID, Name, Qty], values [null, "x", null] and
        // ID a non-custom key gives [Name, Qty] with ["x", default for Qty's type].
        if (row[index] == null)
        {
          ISDBField dbField = DBGridControl.Table.GetField(columns[index].Name);
          // Entries are removed only while adding, when row is a new list, so an edited Rows entry
          // is never shortened.
          if (Adding && dbField.IsPrimaryKey && !dbField.IsCustom)
          {
            columns.RemoveAt(index);
            row.RemoveAt(index);
          }
          else
          {
            row[index++] = DatabaseMessageBase.GetDefaultValue(dbField.FieldType);
          }
        }
        else
        {
          index++;
        }
      }

      Session.SaveDBGridControlData(DBGridControl, columns, row, Adding);
      Adding = false;
      Editing = false;
      Grid.Enabled = true;
      DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, false);
    }

    /// <summary>
    /// Works as a toggle. The first call clears and enables the live view's controls for criteria,
    /// unless an add or edit is under way. The second call rebuilds FilterActions from those
    /// controls, requests filtered data and leaves search mode.
    /// </summary>
    public void OnSearch()
    {
      if (Searching)
      {
        FilterField = null;
        FilterActions = new List<FilterBy>();
        DesktopClientForm.MainForm.LiveView.GetGridControlValues(DBGridControl, FilterActions);
        Session.RequestDBGridData(DBGridControl, FilterActions);
        Searching = false;
        Grid.Enabled = true;
        DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, false);
      }
      else
      {
        if (!Adding && !Editing)
        {
          Searching = true;
          Grid.Enabled = false;
          DesktopClientForm.MainForm.LiveView.ClearGridControls(DBGridControl);
          DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, true);
        }
      }
    }

    public void OnBulkModify()
    {
      // Needs more than one selected row and no other mode, on both the opening call and the
      // closing call; if the check fails on the closing call, bulk-modify mode stays on.
      if (!Adding && !Editing && !Searching && Grid.SelectedRows.Count > 1)
      {
        if (BulkModifying)
        {
          List<int> primaryColumns = new List<int>();
          List<ColumnInfo> primaryColumnInfos = new List<ColumnInfo>();
          // Collects the indexes of the key columns from their tags, together with a ColumnInfo
          // for each key in the same order.
          for (int i = 0; i < Grid.Columns.Count; i++)
          {
            DBField dbField = Grid.Columns[i].Tag as DBField;
            if (dbField.Field != null && dbField.Field.IsPrimaryKey)
            {
              primaryColumns.Add(i);
              primaryColumnInfos.Add(new ColumnInfo(dbField.Field.FieldName, dbField.Field.FieldType, 0, true, false, UpdateFlags.None));
            }
          }

          List<List<object>> primaryKeys = new List<List<object>>();
          foreach (DataGridViewRow row in Grid.SelectedRows)
          {
            List<object> primaryValues = new List<object>();
            for (int i = 0; i < primaryColumns.Count; i++)
            {
              // Key values come from each selected row's cell Tags, in key column order.
              primaryValues.Add(row.Cells[primaryColumns[i]].Tag);
            }
            primaryKeys.Add(primaryValues);
          }

          List<ColumnInfo> changedColumnInfos;
          List<object> changedRow;
          DesktopClientForm.MainForm.LiveView.GetGridControlValues(DBGridControl, out changedColumnInfos, out changedRow);
          // When no column was changed, nothing is sent, but the mode still ends below.
          if (changedColumnInfos.Count > 0)
          {
            primaryColumnInfos.AddRange(changedColumnInfos);
            Session.DBStartTransaction();
            foreach (List<object> primaryValues in primaryKeys)
            {
              // Each key list is extended in place, so it matches primaryColumnInfos: for keys
              // [ID] and changed [Qty], the infos are [ID, Qty] and the values are [7, 5]. All
              // updates are sent inside one transaction.
              primaryValues.AddRange(changedRow);
              Session.DBUpdateRow(Session.Project.MainDatabase.ID, DBGridControl.Table.Schema, DBGridControl.Table.Table, primaryColumnInfos, primaryValues);
            }

            Session.DBTransactionComplete();
          }
          BulkModifying = false;
          Grid.Enabled = true;
          DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, false);
        }
        else
        {
          BulkModifying = true;
          Grid.Enabled = false;
          DesktopClientForm.MainForm.LiveView.ClearGridControls(DBGridControl);
          DesktopClientForm.MainForm.LiveView.EnableGridControls(DBGridControl, true);
        }
      }
    }

    /// <summary>
    /// Maps a notification's values into grid column order, in the same way LoadGridData does;
    /// columns with no match get null.
    /// </summary>
    public List<object> LoadRowData(DBRowArgs args)
    {
      List<object> row = new List<object>();
      for (int i = 0; i < Grid.Columns.Count; ++i)
      {
        DBField dbField = Grid.Columns[i].Tag as DBField;
        object data = null;
        for (int j = 0; j < args.Columns.Count; j++)
        {
          if (dbField.Field != null && args.Columns[j].Name == dbField.Field.FieldName)
          {
            data = args.Values[j];
            break;
          }
        }
        row.Add(data);
      }

      return row;
    }

    /// <summary>
    /// Returns the first Rows index whose key columns all equal the notification's values, or -1.
    /// Rows[i][j] is indexed by grid column j, which holds because Rows entries are built in grid
    /// column order.
    /// </summary>
    public int FindRow(DBRowArgs args)
    {
      List<object> values = args.Values;
      for (int i = 0; i < Rows.Count; ++i)
      {
        bool matched = true;
        for (int j = 0; j < Grid.Columns.Count; j++)
        {
          DBField dbField = Grid.Columns[j].Tag as DBField;
          if (dbField.Field != null && dbField.Field.IsPrimaryKey)
          {
            for (int k = 0; k < args.Columns.Count; k++)
            {
              if (dbField.Field.FieldName == args.Columns[k].Name)
              {
                // A null or non-IComparable value in the notification never matches.
                matched &= values[k] != null && values[k] is IComparable && ((IComparable)values[k]).CompareTo(Rows[i][j]) == 0;
              }
            }
          }
        }

        if (matched)
        {
          return i;
        }
      }

      return -1;
    }

    public delegate void RowAddedDelegate(DBRowArgs args);
    /// <summary>
    /// Applies only to the same schema and table. The new row is appended at the end with the next
    /// row number, whatever sort is in effect.
    /// </summary>
    public void RowAdded(DBRowArgs args)
    {
      if (Table != null && Table.Schema == args.Schema && Table.Table == args.Table)
      {
        List<object> row = LoadRowData(args);
        Rows.Add(row);
        DataGridViewRow dataGridRow = new DataGridViewRow();
        dataGridRow.Tag = row;
        for (int i = 0; i < row.Count; ++i)
        {
          DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
          cell.Value = row[i];
          cell.Tag = row[i];
          dataGridRow.Cells.Add(cell);
        }
        Grid.Rows.Add(dataGridRow);
        Grid.Rows[Grid.Rows.Count - 1].HeaderCell.Value = Grid.Rows.Count.ToString();
      }
    }

    public delegate void RowUpdatedDelegate(DBRowArgs args);
    public void RowUpdated(DBRowArgs args)
    {
      if (Table != null && Table.Schema == args.Schema && Table.Table == args.Table)
      {
        List<object> row = LoadRowData(args);
        List<object> values = args.Values;
        int i = FindRow(args);
        if (i != -1)
        {
          // Matches changed columns to positions in Columns and uses those positions to index both
          // the Rows entry and the grid cells.
          for (int j = 0; j < Columns.Count; ++j)
          {
            for (int k = 0; k < args.Columns.Count; k++)
            {
              if (Columns[j].Name == args.Columns[k].Name)
              {
                Rows[i][j] = values[k];
                Grid.Rows[i].Cells[j].Value = values[k];
              }
            }
          }
        }
      }
    }

    public delegate void RowDeletedDelegate(DBRowArgs args);
    /// <summary>
    /// Removes the row at the same index from Rows and the grid, then renumbers every row header
    /// from 1.
    /// </summary>
    public void RowDeleted(DBRowArgs args)
    {
      if (Table != null && Table.Schema == args.Schema && Table.Table == args.Table)
      {
        int i = FindRow(args);
        if (i != -1)
        {
          Grid.SuspendLayout();
          Rows.RemoveAt(i);
          Grid.Rows.RemoveAt(i);
          for (int j = 0; j < Grid.Rows.Count; j++)
          {
            Grid.Rows[j].HeaderCell.Value = (j + 1).ToString();
          }
          Grid.ResumeLayout();
        }
      }
    }

    private void OnHandleCreated(object sender, EventArgs e)
    {
      RequestGridData();
    }

    /// <summary>
    /// Walks up the parent chain and requests data only when the control sits under the live view
    /// or a PopUpForm; anywhere else nothing is requested.
    /// </summary>
    private void RequestGridData()
    {
      Control parent = Parent;
      while (parent != null)
      {
        if (parent == DesktopClientForm.MainForm.LiveView)
        {
          break;
        }
        else if (parent is PopUpForm)
        {
          break;
        }

        parent = parent.Parent;
      }

      if (parent != null)
      {
        // A null filter list asks for the grid's data without filters.
        Session.RequestDBGridData(DBGridControl, null);
      }
    }
    /// <summary>
    /// Disposes the component container if present, then the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Sets the control's background to black.
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      BackColor = Color.Black;
      ResumeLayout(false);
    }
  }
}
