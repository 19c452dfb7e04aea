/*
 * Builds a grid editor whose columns come from the writable, browsable properties of T, read
 * through TypeDescriptor. Bind wraps the caller's list in a BindingList, so the Add and Delete
 * buttons change that list in place. Columns typed as ISObject are read-only text cells: a value
 * arrives only by dropping a string value name, which the session's project resolves to a node,
 * and the Delete key sets it to null. Bind and OnAdd call Grid.EndEdit first, so a pending cell
 * edit is committed before the list changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.UIFramework
{
    /// <summary>
    /// A grid that edits a list of items in place, one column per settable property, with Add
    /// and Delete buttons. Enum properties get a drop-down list; node properties are set by
    /// dropping a node from the tree on the cell (Delete clears it).
    /// </summary>
    public abstract class ListEditor<T> : UserControl where T : class, new()
    {
        /// <summary>
        /// Wraps the list given to Bind; null while nothing is bound, and then Add and Delete do
        /// nothing.
        /// </summary>
        private BindingList<T> binding;

        /// <summary>
        /// Builds the grid and the buttons.
        /// </summary>
        protected ListEditor(SessionInfo session, bool readOnly, ButtonPosition buttonPosition)
        {
            this.Session = session;
            this.Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false,
                ReadOnly = readOnly,
                AllowDrop = !readOnly
            };
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(typeof(T)))
            {
                if (property.IsReadOnly || !property.IsBrowsable)
                    continue;

                DataGridViewColumn column;
                if (property.PropertyType.IsEnum)
                    column = new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(property.PropertyType), ValueType = property.PropertyType };
                else
                    column = new DataGridViewTextBoxColumn { ReadOnly = typeof(ISObject).IsAssignableFrom(property.PropertyType) };
                column.Name = property.Name;
                column.DataPropertyName = property.Name;
                column.HeaderText = property.DisplayName;
                this.Grid.Columns.Add(column);
            }

            this.Grid.DragOver += this.OnDragOver;
            this.Grid.DragDrop += this.OnDragDrop;
            this.Grid.KeyDown += this.OnGridKeyDown;
            this.Controls.Add(this.Grid);

            if (!readOnly)
            {
                // With RightToLeft the first control sits at the right edge, so adding delete
                // before add still shows Add then Delete from left to right.
                bool right = buttonPosition == ButtonPosition.BelowRightMost;
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30, FlowDirection = right ? FlowDirection.RightToLeft : FlowDirection.LeftToRight };
                Button add = new Button { Text = "Add" };
                Button delete = new Button { Text = "Delete" };
                add.Click += this.OnAdd;
                delete.Click += this.OnDelete;
                buttons.Controls.AddRange(right ? new Control[] { delete, add } : new Control[] { add, delete });
                this.Controls.Add(buttons);
            }
        }

        /// <summary>
        /// The session whose project resolves dropped nodes.
        /// </summary>
        protected SessionInfo Session { get; private set; }

        /// <summary>
        /// The grid of items.
        /// </summary>
        protected DataGridView Grid { get; private set; }

        /// <summary>
        /// Shows and edits the items of a list (null shows nothing).
        /// </summary>
        protected void Bind(IList<T> list)
        {
            this.Grid.EndEdit();
            // BindingList keeps the given list as its store, so items added or removed through it
            // land in the caller's list.
            this.binding = list != null ? new BindingList<T>(list) : null;
            this.Grid.DataSource = this.binding;
        }

        private void OnAdd(object sender, EventArgs e)
        {
            // EndEdit returns false when the pending cell value is invalid; in that case no row is
            // added.
            if (this.binding != null && this.Grid.EndEdit())
                this.binding.Add(new T());
        }

        private void OnDelete(object sender, EventArgs e)
        {
            // The check against Count guards a current row that no longer maps to an item in the
            // bound list.
            if (this.binding != null && this.Grid.CurrentRow != null && this.Grid.CurrentRow.Index < this.binding.Count)
                this.binding.RemoveAt(this.Grid.CurrentRow.Index);
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            DataGridViewCell cell = this.Grid.CurrentCell;
            // Only node columns take over the Delete key; in any other column the key keeps its
            // usual grid behaviour.
            if (e.KeyCode == Keys.Delete && !this.Grid.ReadOnly && cell != null && this.IsNodeColumn(cell.ColumnIndex))
            {
                cell.Value = null;
                e.Handled = true;
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Move is offered only over a node cell in a data row, and only when the dragged text
            // resolves to a node.
            e.Effect = this.GetDropTarget(e) != null && this.GetDroppedNode(e) != null ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            DataGridViewCell cell = this.GetDropTarget(e);
            ISObject node = this.GetDroppedNode(e);
            if (cell != null && node != null)
            {
                cell.Value = node;
                this.Grid.InvalidateCell(cell);
            }
        }

        private DataGridViewCell GetDropTarget(DragEventArgs e)
        {
            // Drag event coordinates are in screen space, so they are converted before
            // hit-testing.
            Point point = this.Grid.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = this.Grid.HitTest(point.X, point.Y);
            // Column headers and empty space give RowIndex -1, so a drop there is refused.
            if (hit.RowIndex < 0 || !this.IsNodeColumn(hit.ColumnIndex))
                return null;
            return this.Grid[hit.ColumnIndex, hit.RowIndex];
        }

        private ISObject GetDroppedNode(DragEventArgs e)
        {
            // The dragged data must be a string value name; any other format yields no node.
            string valueName = e.Data.GetData(typeof(string)) as string;
            if (valueName == null || this.Session == null || this.Session.Project == null)
                return null;
            return ISObject.GetObjectFromValueName(valueName, this.Session.Project);
        }

        private bool IsNodeColumn(int columnIndex)
        {
            if (columnIndex < 0)
                return false;
            // The property is found by the column's DataPropertyName, and only ISObject-typed
            // properties count as node columns.
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T))[this.Grid.Columns[columnIndex].DataPropertyName];
            return property != null && typeof(ISObject).IsAssignableFrom(property.PropertyType);
        }
    }
}
