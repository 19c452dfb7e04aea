using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISDBSideBySideControl: the selected row of the database grid on the
    /// same screen, as field names beside their values.
    /// </summary>
    public class DatabaseSideBySide : CustomControl
    {
        /// <summary>
        /// The list of fields and values.
        /// </summary>
        public DataGridView Grid { get; private set; }

        /// <summary>
        /// Constructor: builds the two-column list.
        /// </summary>
        public DatabaseSideBySide(SessionInfo session, ISScreenObject screenObject) :
            base(session, screenObject)
        {
            this.BackColor = SystemColors.Control;
            this.Grid = new DataGridView();
            this.Grid.Dock = DockStyle.Fill;
            this.Grid.ReadOnly = true;
            this.Grid.AllowUserToAddRows = false;
            this.Grid.AllowUserToDeleteRows = false;
            this.Grid.AllowUserToResizeRows = false;
            this.Grid.RowHeadersVisible = false;
            this.Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.Grid.Columns.Add("Field", "Field");
            this.Grid.Columns.Add("Value", "Value");
            this.Grid.Columns[0].FillWeight = 40;
            this.Grid.Columns[1].FillWeight = 60;
            this.Controls.Add(this.Grid);
        }

        /// <summary>
        /// Shows a row: one line per column, the column's name beside its value.
        /// </summary>
        public void SetRow(List<ColumnInfo> columns, List<object> row)
        {
            this.Grid.SuspendLayout();
            this.Grid.Rows.Clear();
            if (columns != null && row != null)
            {
                for (int i = 0; i < columns.Count && i < row.Count; i++)
                {
                    if (columns[i] != null)
                        this.Grid.Rows.Add(columns[i].Name, DatabaseField.FormatValue(row[i]));
                }
            }
            this.Grid.ResumeLayout();
        }

        /// <summary>
        /// Shows no row.
        /// </summary>
        public void ClearRow()
        {
            this.Grid.Rows.Clear();
        }
    }
}
