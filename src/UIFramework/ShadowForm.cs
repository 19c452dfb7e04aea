/*
 * A dialog that edits a state's label shadow. The constructor copies the state's four shadow
 * fields into a check box, a direction list, a size box and a colour button. The colour button's
 * BackColor holds the chosen colour until OK. OnOK writes all four editors back into the state.
 * Cancel has no click handler, so the state is left unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.DesktopClient;
using CaldaVan.ISTree;

namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Edits the drop shadow of a state's label: on/off, direction, size and colour. OK writes
    /// the fields into the state; Cancel leaves it unchanged.
    /// </summary>
    public class ShadowForm : Form
    {
        private readonly CheckBox shadow = new CheckBox { Text = "Show shadow", Location = new Point(12, 12), AutoSize = true };
        private readonly ComboBox style = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 40), Width = 130 };
        private readonly NumericUpDown size = new NumericUpDown { Minimum = 0, Maximum = 20, Location = new Point(90, 70), Width = 60 };
        private readonly Button color = new Button { Location = new Point(90, 100), Size = new Size(60, 23), FlatStyle = FlatStyle.Flat };

        /// <summary>
        /// Creates the form for the label shadow of a state.
        /// </summary>
        public ShadowForm(ObjectState state)
        {
            this.State = state;
            this.Text = "Label Shadow";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(240, 170);

            foreach (object value in Enum.GetValues(typeof(DropShadowStyles)))
                this.style.Items.Add(value);
            this.shadow.Checked = state.LabelShadow;
            this.style.SelectedItem = state.LabelShadowStyle;
            // NumericUpDown.Value throws when set outside Minimum and Maximum, so the stored size
            // is clamped first: 35 becomes 20 and -3 becomes 0.
            this.size.Value = Math.Max(this.size.Minimum, Math.Min(this.size.Maximum, state.LabelShadowSize));
            this.color.BackColor = ISDraw.GetColor(state.LabelShadowColor);
            this.color.Click += this.OnColor;

            Button ok = new Button { Text = "OK", Location = new Point(72, 135), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", Location = new Point(155, 135), DialogResult = DialogResult.Cancel };
            // Only OK writes to the state; closing with Cancel or Escape writes nothing.
            ok.Click += this.OnOK;
            this.AcceptButton = ok;
            this.CancelButton = cancel;

            this.Controls.AddRange(new Control[]
            {
                this.shadow, this.style, this.size, this.color, ok, cancel,
                new Label { Text = "Direction", Location = new Point(12, 43), AutoSize = true },
                new Label { Text = "Size", Location = new Point(12, 73), AutoSize = true },
                new Label { Text = "Colour", Location = new Point(12, 104), AutoSize = true }
            });
        }

        /// <summary>
        /// The state whose label shadow is edited.
        /// </summary>
        public ObjectState State { get; private set; }

        private void OnColor(object sender, EventArgs e)
        {
            // The picker opens on the current colour and is disposed after use; cancelling it
            // keeps the old colour.
            using (ColorDialog dialog = new ColorDialog { Color = this.color.BackColor })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.color.BackColor = dialog.Color;
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            this.State.LabelShadow = this.shadow.Checked;
            // With no direction selected, the state keeps its old direction.
            if (this.style.SelectedItem != null)
                this.State.LabelShadowStyle = (DropShadowStyles)this.style.SelectedItem;
            this.State.LabelShadowSize = (int)this.size.Value;
            this.State.LabelShadowColor = ISDraw.GetColor(this.color.BackColor);
        }
    }
}
