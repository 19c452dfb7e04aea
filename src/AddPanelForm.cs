using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Asks which kind of panel (RTU), and how many, to add under a driver.
    /// </summary>
    public class AddPanelForm : Form
    {
        /// <summary>
        /// How many panels to add.
        /// </summary>
        internal NumericUpDown numberToAdd;

        /// <summary>
        /// The panel types offered.
        /// </summary>
        internal ComboBox panelType;

        /// <summary>
        /// Class name of the chosen panel type.
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// Vendor of the chosen panel type.
        /// </summary>
        public string Vendor { get; private set; }

        /// <summary>
        /// Device name of the chosen panel type.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Constructor: rtuList holds the panel types the driver offers.
        /// </summary>
        public AddPanelForm(uint parentID, ISDriver driver, IEnumerable<RTUInfo> rtuList)
        {
            this.Text = driver == null ? "Add Panel" : "Add Panel - " + driver.Name;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(320, 120);

            this.panelType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 12), Width = 198 };
            foreach (RTUInfo info in rtuList)
            {
                this.panelType.Items.Add(info);
            }

            if (this.panelType.Items.Count > 0)
            {
                this.panelType.SelectedIndex = 0;
            }

            this.numberToAdd = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 1, Location = new Point(110, 44), Width = 60 };

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 84), Enabled = this.panelType.Items.Count > 0 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 84) };
            ok.Click += this.OnOK;
            this.AcceptButton = ok;
            this.CancelButton = cancel;

            this.Controls.Add(new Label { Text = "Panel type:", Location = new Point(12, 15), AutoSize = true });
            this.Controls.Add(this.panelType);
            this.Controls.Add(new Label { Text = "Number to add:", Location = new Point(12, 47), AutoSize = true });
            this.Controls.Add(this.numberToAdd);
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
        }

        /// <summary>
        /// Takes the chosen panel type.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            RTUInfo info = (RTUInfo)this.panelType.SelectedItem;
            this.ClassName = info.ClassName;
            this.Vendor = info.Vendor;
            this.DeviceName = info.DeviceName;
        }
    }
}
