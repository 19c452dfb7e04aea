/*
 * Shows a card-data screen definition as a tab of WinForms controls and moves values between those
 * controls and lists of columns and row values for a named database table. Setting CardDataScreen
 * clears the page and has ISDraw rebuild the controls into the CustomControls dictionary, keyed by
 * screen object. The get, set and default value methods scan that dictionary and keep only fields
 * whose parent table matches the name given. Project-tree callbacks queue the creation and removal
 * of single controls onto the page's thread with BeginInvoke. Several methods climb the Parent
 * chain to a TokensTab ancestor to read its mode flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISTree;
using CaldaVan.ISMessaging;
using CaldaVan.ISClientDialogs;
using CaldaVan.UIFramework;

namespace CaldaVan.DesktopClient
{
  public class TokenDataPage : TabPage, ITokenManagementPage
  {
    private System.ComponentModel.IContainer components;

    public SessionInfo Session { get; set; }

    public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
    ISCardDataScreen _cardDataScreen;

    /// <summary>
    /// Assigning a screen throws away every current control and mapping before ISDraw rebuilds
    /// them, so CustomControls and Draw must already exist.
    /// </summary>
    ISCardDataScreen CardDataScreen 
    { 
      get
      {
        return _cardDataScreen; 
      }
      set
      {
        _cardDataScreen = value;
        Controls.Clear();
        CustomControls.Clear();
        Draw.CreateCustomControls(value, this, CustomControls);
      }
    }
    Dictionary<ISScreenObject, CustomControl> CustomControls { get; set; }

    internal ISDraw Draw { get; set; }       
  
    public TokenDataPage(SessionInfo session, ISCardDataScreen cardDataScreen, EventHandler<LogMessageArgs> outputDebugHandler) 
      : base("Tokens")
    {
      InitializeComponent();
      Session = session;
      OutputDebugHandler = outputDebugHandler;
      CustomControls = new Dictionary<ISScreenObject, CustomControl>();
      Draw = new ISDraw(Session, true);
      // Must follow the two lines above, because the setter uses CustomControls and Draw.
      CardDataScreen = cardDataScreen;
      Text = CardDataScreen.Name;
      Draw.DBFieldControlValueChanged += new EventHandler<ValueChangedArgs>(DBFieldControlValueChanged);
    }

    /// <summary>
    /// Called with no control, it starts from the page's own controls and recurses into each child;
    /// the original enabled flag, not the result computed for a parent, is passed down to children.
    /// </summary>
    public void EnableControls(bool enabled, bool addingTokens, bool bulkModifying = false, Control control = null)
    {
      Control.ControlCollection controls = Controls;
      if (control != null)
      {
        bool controlEnabled = enabled;
        // While a token is being added, only fields whose parent table is "CardToken" can be
        // enabled; for example, a field from another table is disabled even when enabled is true.
        if (addingTokens && control is DatabaseField)
        {
          ISDBTable table = ((DatabaseField)control).FieldControl.DBField.Parent as ISDBTable;
          controlEnabled = enabled && (table.Table == "CardToken");
        }
        if (bulkModifying && control is DatabaseField)
        {
          if (!((DatabaseField)control).FieldControl.CanBulkModify)
          {
            enabled = false;
          }
        }
        // The loop has no null check, so this path needs the page to sit somewhere under a
        // TokensTab.
        if (!addingTokens && control is DatabaseField)
        {
          Control parent = Parent;
          while (!(parent is TokensTab))
          {
            parent = parent.Parent;
          }
          // Outside adding personnel and searching, card_number, site_code and card_format stay
          // locked.
          if (!((TokensTab)parent).AddingPersonnel && !((TokensTab)parent).Searching)
          {
            controlEnabled &= (((DatabaseField)control).FieldControl.DBField.FieldName != "card_number");
            controlEnabled &= (((DatabaseField)control).FieldControl.DBField.FieldName != "site_code");
            controlEnabled &= (((DatabaseField)control).FieldControl.DBField.FieldName != "card_format");
          }
        }
        control.Enabled = controlEnabled;
        controls = control.Controls;
      }
      foreach (Control fieldControl in controls)
      {
        EnableControls(enabled, addingTokens, bulkModifying, fieldControl);
      }
    }

    public void OnTokenSelection(Guid personnelID, Guid tokenID)
    {
    }

    /// <summary>
    /// Walks the screen-object tree depth first and appends the field name of each matching field;
    /// display objects add one name per non-null source field, and duplicates are kept.
    /// </summary>
    public void GetDatabaseColumns(ISScreenObject screenObject, string tableName, List<string> columns)
    {
      if (screenObject is ISDBFieldDisplay)
      {
        foreach (SourceField source in (screenObject as ISDBFieldDisplay).SourceFields)
        {
          if ((source != null) && (((ISDBTable)source.DatabaseField.Parent).Table == tableName))
          {
            columns.Add(source.DatabaseField.FieldName);
          }
        }
      }
      else if (screenObject is ISDBFieldControl)
      {
        ISDBFieldControl fieldControl = screenObject as ISDBFieldControl;
        if (fieldControl.DBField != null && ((ISDBTable)fieldControl.DBField.Parent).Table == tableName)
        {
          columns.Add(fieldControl.DBField.FieldName);
        }
      }
      // A screen object enumerates its child objects, which gives the recursion.
      foreach (ISScreenObject child in screenObject)
      {
        GetDatabaseColumns(child, tableName, columns);
      }
    }

    public void GetDatabaseColumns(string tableName, List<string> columns)
    {
      foreach (ISScreenObject screenObject in CardDataScreen)
      {
        GetDatabaseColumns(screenObject, tableName, columns);
      }
    }

    /// <summary>
    /// The row list runs parallel to columns: row[i] is the value for columns[i], and a control
    /// takes the value of every column whose name matches its field.
    /// </summary>
    public void SetControlValues(string tableName, List<ColumnInfo> columns, List<Object> row)
    {
      foreach (CustomControl customControl in CustomControls.Values) 
      {                                               
        if (customControl.ScreenObject is ISDBFieldControl)
        {
          ISDBFieldControl fieldControl = customControl.ScreenObject as ISDBFieldControl;
          if (fieldControl.DBField != null && ((ISDBTable)fieldControl.DBField.Parent).Table == tableName)
          {
            for (int i = 0; i < columns.Count; i++)
            {
              if (columns[i].Name == fieldControl.DBField.FieldName)
              {
                // The control is switched on around SetValue and then put back to its earlier
                // enabled state.
                bool enabled = customControl.Enabled;
                customControl.Enabled = true;
                customControl.SetValue(DatabaseMessageBase.GetValueOrDefault(columns[i], row[i]));
                customControl.Enabled = enabled;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds one column and one value for each matching control, so columns and row stay the same
    /// length and row[i] belongs to columns[i].
    /// </summary>
    public void GetControlValues(string tableName, List<ColumnInfo> columns, List<Object> row, bool searching = false)
    {
      foreach (CustomControl customControl in CustomControls.Values)
      {
        if (customControl.ScreenObject is ISDBFieldControl)
        {
          ISDBFieldControl fieldControl = customControl.ScreenObject as ISDBFieldControl;
          if (fieldControl.DBField != null && ((ISDBTable)fieldControl.DBField.Parent).Table == tableName)
          {
            columns.Add(new ColumnInfo(fieldControl.DBField.FieldName,
              fieldControl.DBField.FieldType));
            if (fieldControl.ControlType != DBControlType.ComboBox)
            {
              row.Add(customControl.GetValue(searching));
            }
            else
            {
              ComboBox comboBox = (ComboBox)((DatabaseField)customControl).EditControl;
              // A combo box with no selection reports the value of its first item.
              if (comboBox.SelectedItem == null)
              {
                row.Add(((ComboItem)comboBox.Items[0]).Value);
              }
              else
              {
                row.Add(((ComboItem)comboBox.SelectedItem).Value);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills columns and row in lockstep, like GetControlValues, but with defaults rather than what
    /// the user entered.
    /// </summary>
    public void GetDefaultValues(string tableName, List<ColumnInfo> columns, List<Object> row)
    {
      foreach (CustomControl customControl in CustomControls.Values)
      {
        if (customControl.ScreenObject is ISDBFieldControl)
        {
          ISDBFieldControl fieldControl = customControl.ScreenObject as ISDBFieldControl;
          if (fieldControl.DBField != null && ((ISDBTable)fieldControl.DBField.Parent).Table == tableName)
          {
            ColumnInfo column = new ColumnInfo(fieldControl.DBField.FieldName,
              fieldControl.DBField.FieldType);
            columns.Add(column);
            if (column.Name == "deactivate_date")
            {
              // The deactivation default is today's month and day twenty years ahead, at midnight;
              // the 15th of a month gives the 15th of the same month twenty years later.
              row.Add(new DateTime(DateTime.Now.Year + 20, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0));
            }
            else if (fieldControl.ControlType != DBControlType.ComboBox)
            {
              row.Add(DatabaseMessageBase.GetDefaultValue(column));
            }
            else
            {
              ComboBox comboBox = (ComboBox)((DatabaseField)customControl).EditControl;
              // Combo boxes default to their first item.
              row.Add(((ComboItem)comboBox.Items[0]).Value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Entering search mode puts a "***" item with a null value first and selects it; leaving
    /// search mode removes it again. The null value of the first item shows whether the marker is
    /// there, so repeated calls add or remove it only once.
    /// </summary>
    public void SetSearchCombos(bool searching)
    {
      foreach (CustomControl customControl in CustomControls.Values)
      {
        if (customControl.ScreenObject is ISDBFieldControl && ((ISDBFieldControl)customControl.ScreenObject).ControlType == DBControlType.ComboBox)
        {
          ComboBox comboBox = ((DatabaseField)customControl).EditControl as ComboBox;
          ComboItem comboItem = comboBox.Items[0] as ComboItem;
          if (searching && comboItem.Value != null)
          {
            comboBox.Items.Insert(0, new ComboItem("***", null));
            comboBox.SelectedIndex = 0;
          }
          else if (!searching && comboItem.Value == null)
          {
            comboBox.Items.RemoveAt(0);
          }
        }
      }

    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (CardDataScreen != null)
      {
        // Notes whether controls existed before this paint, because drawing the screen objects
        // below can create them.
        bool newDraw = (CustomControls.Count == 0);
        SolidBrush solidBrush = new SolidBrush(ISDraw.GetColor(CardDataScreen.BackgroundColor));
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);
        // Fills a rectangle the size of the screen definition with its background color.
        path.AddRectangle(new Rectangle(0, 0, (int)CardDataScreen.Width, (int)CardDataScreen.Height));
        e.Graphics.FillPath(solidBrush, path);
        solidBrush.Dispose();
        path.Dispose();
        // Holds a lock on the screen definition while its objects are enumerated and drawn.
        lock (CardDataScreen)
        {
          foreach (ISScreenObject screenObject in CardDataScreen)
          {
            Draw.Draw(screenObject, e.Graphics, this, CustomControls, new Point(0, 0), -1, null);
          }
        }
        // Only the paint that first creates controls tells the TokensTab about a personnel
        // selection change, so the new controls can be loaded.
        if (newDraw && (CustomControls.Count > 0))
        {
          Control parent = Parent;
          while (parent != null && !(parent is TokensTab))
          {
            parent = parent.Parent;
          }
          ((TokensTab)parent).OnPersonnelSelectionChanged(this, new EventArgs());
        }
      }
    }

    /// <summary>
    /// Passes field edits on to the TokensTab's badge page, but only while personnel is being added
    /// or edited or a token is being added.
    /// </summary>
    public void DBFieldControlValueChanged(object sender, ValueChangedArgs args)
    {
      Control parent = Parent;
      while (parent != null && !(parent is TokensTab))
      {
        parent = parent.Parent;
      }
      TokensTab tokensTab = parent as TokensTab;
      if (tokensTab.AddingPersonnel || tokensTab.AddingToken || tokensTab.EditingPersonnel)
      {
        if (tokensTab.TokenBadgePage != null)
        {
          tokensTab.TokenBadgePage.ValueChanged(args);
        }
      }
    }

    public delegate void CreateCustomControlDelegate(ISDBFieldControl fieldControl);
    public delegate void RemoveCustomControlDelegate(ISDBFieldControl fieldControl);
    /// <summary>
    /// Acts only on field controls under this page's screen; BeginInvoke queues the control
    /// creation onto the thread that owns the page.
    /// </summary>
    public void OnNodeAdded(uint objectID)
    {
      if ((Session != null) && (Session.Project != null))
      {
        ISObject isObject = Session.Project.FindNodeByID(objectID);
        if ((isObject is ISDBFieldControl) && (isObject.IsChildOf(CardDataScreen)))
        {
          ISDBFieldControl fieldControl = isObject as ISDBFieldControl;
          BeginInvoke(new CreateCustomControlDelegate(CreateCustomControl), new object[] { fieldControl });
        }
      }
    }

    /// <summary>
    /// Runs while the node can still be found by its ID, and queues removal of its control.
    /// </summary>
    public void OnNodeDeleting(uint objectID)
    {
      if ((Session != null) && (Session.Project != null))
      {
        ISObject isObject = Session.Project.FindNodeByID(objectID);
        if ((isObject is ISDBFieldControl) && (isObject.IsChildOf(CardDataScreen)))
        {
          ISDBFieldControl fieldControl = isObject as ISDBFieldControl;
          BeginInvoke(new RemoveCustomControlDelegate(RemoveCustomControl), new object[] { fieldControl });
        }
      }
    }

    public void OnNodeDeleted(uint objectID)
    {
    }

    /// <summary>
    /// A changed field is handled by rebuilding its control, since CreateCustomControl removes any
    /// existing one first.
    /// </summary>
    public void OnNodeChanged(uint objectID)
    {
      if ((Session != null) && (Session.Project != null))
      {
        ISObject isObject = Session.Project.FindNodeByID(objectID);
        if ((isObject is ISDBFieldControl) && (isObject.IsChildOf(CardDataScreen)))
        {
          ISDBFieldControl fieldControl = isObject as ISDBFieldControl;
          BeginInvoke(new CreateCustomControlDelegate(CreateCustomControl), new object[] { fieldControl });
        }
      }
    }

    /// <summary>
    /// Takes the control off the page, disposes it and drops its mapping; nothing happens if the
    /// field has no control.
    /// </summary>
    public void RemoveCustomControl(ISDBFieldControl fieldControl)
    {
      if (CustomControls.ContainsKey(fieldControl))
      {
        Controls.Remove(CustomControls[fieldControl]);
        CustomControls[fieldControl].Dispose();
        CustomControls.Remove(fieldControl);
      }
    }

    /// <summary>
    /// Removing first keeps at most one control per field; size and position come from the
    /// rectangle ISDraw computes for the field.
    /// </summary>
    public void CreateCustomControl(ISDBFieldControl fieldControl)
    {
      RemoveCustomControl(fieldControl);
      CustomControl customControl = Draw.CreateCustomControl(fieldControl);
      customControl.RegisterEventHandlers(customControl);
      Rectangle rectangle = Draw.GetRectangle(fieldControl, false);
      customControl.Size = new Size(rectangle.Width, rectangle.Height);
      customControl.Location = new Point(rectangle.Left, rectangle.Top);
      Controls.Add(customControl);
      CustomControls[fieldControl] = customControl;
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container, if any, before the base TabPage cleanup.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Makes the page fill its parent, and suspends layout while the setting is applied.
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      // 
      // TokenDataPage
      // 
      Dock = DockStyle.Fill;
      ResumeLayout(false);
    }
  }
}
