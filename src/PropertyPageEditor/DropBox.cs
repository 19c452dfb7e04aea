using System;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// A text box that holds a project node: the node dropped on it (its ValueName is typed in)
    /// or assigned to <see cref="Value"/>. The Delete key clears it.
    /// </summary>
    public class DropBox : TextBox
    {
        private ISObject value;

        private bool settingValue;

        /// <summary>
        /// The session whose project resolves the typed or dropped names.
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// The node shown, or null. Setting it shows the node's ValueName.
        /// </summary>
        public ISObject Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
                this.settingValue = true;
                try
                {
                    this.Text = value != null ? value.ValueName : string.Empty;
                }
                finally
                {
                    this.settingValue = false;
                }
            }
        }

        /// <summary>
        /// Resolves the new text to a node before the TextChanged handlers run, so they see the
        /// new Value.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!this.settingValue)
            {
                this.value = (this.Session != null && this.Session.Project != null && this.Text.Length > 0)
                    ? ISObject.GetObjectFromValueName(this.Text, this.Session.Project)
                    : null;
            }

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Clears the node on Delete.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && this.Enabled)
            {
                this.Value = null;
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }
    }
}
