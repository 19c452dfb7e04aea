using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Edits the action arrays of a screen object's state: a list of triggers (Mouse Down, Mouse
    /// Up, ...) picks the array that the grid shows.
    /// </summary>
    public class ComboActionGrid : ListEditor<ActionItem>
    {
        private readonly ComboBox actionType = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

        private ActionArrays dataSource;

        /// <summary>
        /// Creates the grid for the actions of a screen object. Each action type's Value is the
        /// index of its array; the title is shown above when showTitle is set.
        /// </summary>
        public ComboActionGrid(SessionInfo session, ISScreenObject screenObject, bool readOnly, ButtonPosition buttonPosition, string title, List<ComboItem> actionTypes, bool showTitle)
            : base(session, readOnly, buttonPosition)
        {
            this.actionType.Items.AddRange(actionTypes.ToArray());
            this.actionType.SelectedIndexChanged += this.OnActionTypeChanged;
            this.Controls.Add(this.actionType);
            if (showTitle)
                this.Controls.Add(new Label { Text = title, Dock = DockStyle.Top, Height = 18 });
        }

        /// <summary>
        /// The action arrays, edited in place. Reading it first commits a pending cell edit.
        /// </summary>
        public ActionArrays DataSource
        {
            get
            {
                this.Grid.EndEdit();
                return this.dataSource;
            }

            set
            {
                this.dataSource = value;
                if (this.actionType.SelectedIndex < 0 && this.actionType.Items.Count > 0)
                    this.actionType.SelectedIndex = 0;
                else
                    this.ShowActions();
            }
        }

        /// <summary>
        /// Commits the cell being edited; false when its value is not valid.
        /// </summary>
        public bool ValidateActive()
        {
            return this.Grid.EndEdit();
        }

        private void OnActionTypeChanged(object sender, EventArgs e)
        {
            this.ShowActions();
        }

        private void ShowActions()
        {
            ComboItem item = this.actionType.SelectedItem as ComboItem;
            int index = item != null ? Convert.ToInt32(item.Value) : -1;
            this.Bind(this.dataSource != null && index >= 0 && index < this.dataSource.Count ? this.dataSource[index] : null);
        }
    }
}
