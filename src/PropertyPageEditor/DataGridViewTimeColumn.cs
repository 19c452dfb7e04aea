using System;
using System.Windows.Forms;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// A grid column of times of day or durations (DateTime or TimeSpan values), shown as
    /// hh:mm:ss and edited with a time picker; an edit keeps the kind of the cell's value.
    /// </summary>
    public class DataGridViewTimeColumn : DataGridViewColumn
    {
        /// <summary>
        /// Creates the column with a time cell template.
        /// </summary>
        public DataGridViewTimeColumn()
            : base(new TimeCell())
        {
        }

        /// <summary>
        /// A text cell that shows and edits a time.
        /// </summary>
        public class TimeCell : DataGridViewTextBoxCell
        {
            /// <summary>
            /// The picker that edits the cell.
            /// </summary>
            public override Type EditType
            {
                get { return typeof(DataGridViewDateTimeColumn.EditingControl); }
            }

            /// <summary>
            /// Shows a DateTime or TimeSpan as hh:mm:ss, anything else as the text cell does.
            /// </summary>
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                if (value is TimeSpan)
                    return ((TimeSpan)value).ToString(@"hh\:mm\:ss");
                if (value is DateTime)
                    return ((DateTime)value).ToString("HH:mm:ss");
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }

            /// <summary>
            /// Turns the picker's text back into a value of the cell's kind.
            /// </summary>
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter formattedValueTypeConverter, System.ComponentModel.TypeConverter valueTypeConverter)
            {
                DateTime parsed;
                if (formattedValue is string && DateTime.TryParse((string)formattedValue, out parsed))
                {
                    bool isSpan = this.ValueType == typeof(TimeSpan) || (this.RowIndex >= 0 && this.GetValue(this.RowIndex) is TimeSpan);
                    return isSpan ? (object)parsed.TimeOfDay : parsed;
                }

                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }

            /// <summary>
            /// Puts the cell's time into the picker.
            /// </summary>
            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                if (DataGridViewDateTimeColumn.EditingControl.UseTextCellSetup)
                    base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                DateTimePicker picker = DataGridViewDateTimeColumn.EditingControl.Attach(this, rowIndex, dataGridViewCellStyle);
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = "HH:mm:ss";
                picker.ShowUpDown = true;
                object value = this.GetValue(rowIndex);
                if (value is TimeSpan)
                    picker.Value = DateTime.Today + (TimeSpan)value;
                else
                    picker.Value = value is DateTime ? (DateTime)value : DateTime.Now;
            }
        }
    }
}
