using System;
using System.Drawing;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Asks for a range of cards to add: the first and last card number, the site code and the
    /// card format.
    /// </summary>
    public class AddCardRangeForm : Form
    {
        /// <summary>
        /// The most cards one range may add.
        /// </summary>
        public const int MaxCards = 1000;

        private NumericUpDown firstCardNumber;
        private NumericUpDown lastCardNumber;
        private NumericUpDown siteCode;
        private NumericUpDown cardFormat;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddCardRangeForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The first card number of the range.
        /// </summary>
        public long FirstCardNumber
        {
            get { return (long)this.firstCardNumber.Value; }
            set { this.firstCardNumber.Value = value; }
        }

        /// <summary>
        /// The last card number of the range.
        /// </summary>
        public long LastCardNumber
        {
            get { return (long)this.lastCardNumber.Value; }
            set { this.lastCardNumber.Value = value; }
        }

        /// <summary>
        /// The site code of every card of the range.
        /// </summary>
        public long SiteCode
        {
            get { return (long)this.siteCode.Value; }
            set { this.siteCode.Value = value; }
        }

        /// <summary>
        /// The card format of every card of the range.
        /// </summary>
        public short CardFormat
        {
            get { return (short)this.cardFormat.Value; }
            set { this.cardFormat.Value = value; }
        }

        /// <summary>
        /// The range must run upwards and hold at most MaxCards cards.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            long count = this.LastCardNumber - this.FirstCardNumber + 1;
            if (count < 1 || count > MaxCards)
            {
                MessageBox.Show(this, "The last card number must be at or after the first, and a range may hold at most " + MaxCards + " cards.", "Add Card Range");
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// A label and a number box on one row.
        /// </summary>
        private NumericUpDown AddRow(string text, int top, decimal maximum)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(10, top + 3);
            label.Size = new Size(120, 20);
            this.Controls.Add(label);

            NumericUpDown box = new NumericUpDown();
            box.Name = text.Replace(" ", string.Empty);
            box.Location = new Point(135, top);
            box.Size = new Size(150, 20);
            box.Minimum = 0;
            box.Maximum = maximum;
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.firstCardNumber = this.AddRow("First Card Number", 10, long.MaxValue);
            this.lastCardNumber = this.AddRow("Last Card Number", 40, long.MaxValue);
            this.siteCode = this.AddRow("Site Code", 70, long.MaxValue);
            this.cardFormat = this.AddRow("Card Format", 100, short.MaxValue);

            this.okButton = new Button();
            this.okButton.Text = "Add";
            this.okButton.Location = new Point(130, 140);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Click += new EventHandler(this.OnOK);

            this.cancelButton = new Button();
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(210, 140);
            this.cancelButton.Size = new Size(75, 23);

            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(300, 175);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Card Range";
            this.ResumeLayout(false);
        }
    }
}
