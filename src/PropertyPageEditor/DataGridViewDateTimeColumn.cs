using System;
using System.Windows.Forms;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// A grid column of date and time values, shown short ("g") and edited with a date-time
    /// picker.
    /// </summary>
    public class DataGridViewDateTimeColumn : DataGridViewColumn
    {
        /// <summary>
        /// Creates the column with a date-time cell template.
        /// </summary>
        public DataGridViewDateTimeColumn()
            : base(new DateTimeCell())
        {
        }

        /// <summary>
        /// A text cell that shows and edits a DateTime.
        /// </summary>
        public class DateTimeCell : DataGridViewTextBoxCell
        {
            /// <summary>
            /// Creates the cell with the short date-time format.
            /// </summary>
            public DateTimeCell()
            {
                this.Style.Format = "g";
            }

            /// <summary>
            /// The picker that edits the cell.
            /// </summary>
            public override Type EditType
            {
                get { return typeof(EditingControl); }
            }

            /// <summary>
            /// The type of the cell's value.
            /// </summary>
            public override Type ValueType
            {
                get { return typeof(DateTime); }
            }

            /// <summary>
            /// The value a new row starts with: now.
            /// </summary>
            public override object DefaultNewRowValue
            {
                get { return DateTime.Now; }
            }

            /// <summary>
            /// Puts the cell's value into the picker.
            /// </summary>
            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                if (EditingControl.UseTextCellSetup)
                    base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                EditingControl picker = EditingControl.Attach(this, rowIndex, dataGridViewCellStyle);
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = "g";
                object value = this.GetValue(rowIndex);
                picker.Value = value is DateTime ? (DateTime)value : DateTime.Now;
            }
        }

        /// <summary>
        /// A date-time picker that edits a grid cell (used by the date-time and time columns).
        /// </summary>
        public class EditingControl : DateTimePicker, IDataGridViewEditingControl
        {
            private bool valueChanged;

            /// <summary>
            /// Whether the text cell's own editing setup may run: Mono's puts its text box in
            /// place of the picker, so it runs on .NET only.
            /// </summary>
            internal static bool UseTextCellSetup
            {
                get { return Type.GetType("Mono.Runtime") == null; }
            }

            /// <summary>
            /// Prepares the grid's editing control (the picker) for a cell.
            /// </summary>
            internal static EditingControl Attach(DataGridViewCell cell, int rowIndex, DataGridViewCellStyle style)
            {
                EditingControl picker = (EditingControl)cell.DataGridView.EditingControl;
                picker.EditingControlDataGridView = cell.DataGridView;
                picker.EditingControlRowIndex = rowIndex;
                picker.ApplyCellStyleToEditingControl(style);
                return picker;
            }

            /// <summary>
            /// The grid the control edits in.
            /// </summary>
            public DataGridView EditingControlDataGridView { get; set; }

            /// <summary>
            /// The edited value as the cell's formatted value.
            /// </summary>
            public object EditingControlFormattedValue
            {
                get { return this.Value.ToString(this.CustomFormat); }
                set
                {
                    DateTime parsed;
                    if (value is string && DateTime.TryParse((string)value, out parsed))
                        this.Value = parsed;
                }
            }

            /// <summary>
            /// The row being edited.
            /// </summary>
            public int EditingControlRowIndex { get; set; }

            /// <summary>
            /// Whether the value changed since editing began.
            /// </summary>
            public bool EditingControlValueChanged
            {
                get { return this.valueChanged; }
                set { this.valueChanged = value; }
            }

            /// <summary>
            /// The cursor over the control.
            /// </summary>
            public Cursor EditingPanelCursor
            {
                get { return base.Cursor; }
            }

            /// <summary>
            /// Whether the grid repositions the control when the value changes.
            /// </summary>
            public bool RepositionEditingControlOnValueChange
            {
                get { return false; }
            }

            /// <summary>
            /// Takes the cell's font and colours.
            /// </summary>
            public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
            {
                this.Font = dataGridViewCellStyle.Font;
                this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
                this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
            }

            /// <summary>
            /// Keeps the keys that the picker uses for itself.
            /// </summary>
            public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Right:
                    case Keys.Home:
                    case Keys.End:
                    case Keys.PageDown:
                    case Keys.PageUp:
                        return true;
                    default:
                        return !dataGridViewWantsInputKey;
                }
            }

            /// <summary>
            /// Returns the formatted value.
            /// </summary>
            public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
            {
                return this.EditingControlFormattedValue;
            }

            /// <summary>
            /// Nothing to prepare.
            /// </summary>
            public void PrepareEditingControlForEdit(bool selectAll)
            {
            }

            /// <summary>
            /// Tells the grid that the cell is dirty.
            /// </summary>
            protected override void OnValueChanged(EventArgs eventargs)
            {
                this.valueChanged = true;
                if (this.EditingControlDataGridView != null)
                    this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
                base.OnValueChanged(eventargs);
            }
        }
    }
}
