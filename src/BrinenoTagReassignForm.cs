using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Asks for the unassigned tag that a tag holder moves to.
    /// </summary>
    public class BrinenoTagReassignForm : Form
    {
        /// <summary>
        /// The tag number typed by the user.
        /// </summary>
        internal TextBox tagNumber;

        /// <summary>
        /// Constructor: lists the unassigned tags and asks for one of them.
        /// </summary>
        public BrinenoTagReassignForm(List<ulong> unassignedTags)
        {
            this.Text = "Reassign Tag";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(260, 100);
            Label label = new Label
            {
                Text = "Unassigned tag number:",
                Location = new System.Drawing.Point(10, 14),
                AutoSize = true
            };
            this.tagNumber = new TextBox { Location = new System.Drawing.Point(150, 10), Width = 100 };
            AutoCompleteStringCollection tags = new AutoCompleteStringCollection();
            foreach (ulong tag in unassignedTags)
                tags.Add(tag.ToString());
            this.tagNumber.AutoCompleteCustomSource = tags;
            this.tagNumber.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.tagNumber.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            Button okButton = new Button { Text = "OK", Location = new System.Drawing.Point(94, 60) };
            Button cancelButton = new Button
            {
                Text = "Cancel",
                DialogResult = DialogResult.Cancel,
                Location = new System.Drawing.Point(175, 60)
            };
            okButton.Click += this.OnOK;
            this.Controls.AddRange(new Control[] { label, this.tagNumber, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        /// <summary>
        /// Closes with OK once the entry is a tag number (the caller checks that it is unassigned).
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            ulong number;
            if (!ulong.TryParse(this.tagNumber.Text, out number))
            {
                MessageBox.Show(this, "Tag number is invalid.");
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
