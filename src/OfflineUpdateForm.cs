/*
 * Lets the user pick a file and send its whole contents to the server in a LicenseUpdateMessage
 * over the given session. Browse fills the path box, and Send reads that path when clicked. A read
 * or send failure shows an error box and leaves the form open for another try.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Offline update of the server's licence, opened from the About box: sends an update file
    /// to the server, whose answer arrives as an informational message.
    /// </summary>
    public class OfflineUpdateForm : Form
    {
        private TextBox fileTextBox;
        private Button browseButton;
        private Button sendButton;
        private Button cancelButton;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OfflineUpdateForm(SessionInfo session)
        {
            this.Session = session;
            this.InitializeComponent();
        }

        /// <summary>
        /// The session that sends the update
        /// </summary>
        private SessionInfo Session { get; set; }

        /// <summary>
        /// Picks the update file
        /// </summary>
        private void OnBrowse(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.fileTextBox.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Sends the update file to the server and closes
        /// </summary>
        private void OnSend(object sender, EventArgs e)
        {
            try
            {
                this.Session.SendMessage(new LicenseUpdateMessage { Data = File.ReadAllBytes(this.fileTextBox.Text) });
                // Reached only when the send did not throw; setting DialogResult closes the form
                // when it was opened with ShowDialog.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // An empty or missing path makes ReadAllBytes throw, so it ends up here too.
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Send is the AcceptButton, so Enter runs OnSend. Cancel needs no handler, because its
        /// DialogResult closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.fileTextBox = new TextBox { Location = new Point(12, 12), Size = new Size(300, 20) };
            this.browseButton = new Button { Location = new Point(318, 10), Size = new Size(75, 23), Text = "Browse..." };
            this.sendButton = new Button { Location = new Point(237, 45), Size = new Size(75, 23), Text = "Send" };
            this.cancelButton = new Button { Location = new Point(318, 45), Size = new Size(75, 23), Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.browseButton.Click += new EventHandler(this.OnBrowse);
            this.sendButton.Click += new EventHandler(this.OnSend);
            this.ClientSize = new Size(405, 80);
            this.Controls.AddRange(new Control[] { this.fileTextBox, this.browseButton, this.sendButton, this.cancelButton });
            this.AcceptButton = this.sendButton;
            this.CancelButton = this.cancelButton;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Offline Update";
        }
    }
}
