using System;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Asks for user name and password, connects to the server and logs on. Returns OK with a
    /// connected ClientManager and a loaded Session; a failure is shown in the form.
    /// </summary>
    public class LogonForm : Form
    {
        /// <summary>
        /// User name box
        /// </summary>
        private TextBox userNameTextBox;

        /// <summary>
        /// Password box
        /// </summary>
        private TextBox passwordTextBox;

        /// <summary>
        /// Shows why the last logon failed
        /// </summary>
        private Label errorLabel;

        /// <summary>
        /// Logs on
        /// </summary>
        private Button okButton;

        /// <summary>
        /// Closes the form without logging on
        /// </summary>
        private Button cancelButton;

        /// <summary>
        /// Creates the form for the server named in settings
        /// </summary>
        public LogonForm(ClientSettings settings)
        {
            this.Settings = settings;
            this.InitializeComponent();
        }

        /// <summary>
        /// The connected client manager, set when the logon succeeded
        /// </summary>
        public ISClientManager ClientManager { get; private set; }

        /// <summary>
        /// The session, set when the logon succeeded
        /// </summary>
        public SessionInfo Session { get; private set; }

        /// <summary>
        /// Where the server is
        /// </summary>
        private ClientSettings Settings { get; set; }

        /// <summary>
        /// Connects and logs on; closes with OK on success, otherwise shows the error
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            this.errorLabel.Text = string.Empty;
            if (this.userNameTextBox.Text.Trim().Length == 0)
            {
                this.errorLabel.Text = "Please enter a user name.";
                this.userNameTextBox.Focus();
                return;
            }

            ISClientManager clientManager = new ISClientManager(this.Settings.Host, this.Settings.Port);
            this.Cursor = Cursors.WaitCursor;
            this.okButton.Enabled = false;
            try
            {
                clientManager.Connect();
                this.Session = clientManager.Logon(this.userNameTextBox.Text.Trim(), this.passwordTextBox.Text);
                this.ClientManager = clientManager;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The form stays open so the user can correct the entry or cancel.
                clientManager.Dispose();
                this.Session = null;
                this.errorLabel.Text = ex.Message;
                this.passwordTextBox.Focus();
                this.passwordTextBox.SelectAll();
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.okButton.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the controls
        /// </summary>
        private void InitializeComponent()
        {
            Label userNameLabel = new Label();
            Label passwordLabel = new Label();
            this.userNameTextBox = new TextBox();
            this.passwordTextBox = new TextBox();
            this.errorLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();

            userNameLabel.AutoSize = true;
            userNameLabel.Location = new Point(12, 15);
            userNameLabel.Text = "User name:";

            this.userNameTextBox.Location = new Point(100, 12);
            this.userNameTextBox.Size = new Size(200, 20);
            this.userNameTextBox.TabIndex = 0;

            passwordLabel.AutoSize = true;
            passwordLabel.Location = new Point(12, 45);
            passwordLabel.Text = "Password:";

            this.passwordTextBox.Location = new Point(100, 42);
            this.passwordTextBox.Size = new Size(200, 20);
            this.passwordTextBox.TabIndex = 1;
            this.passwordTextBox.UseSystemPasswordChar = true;

            this.errorLabel.ForeColor = Color.Red;
            this.errorLabel.Location = new Point(12, 72);
            this.errorLabel.Size = new Size(288, 40);

            this.okButton.Location = new Point(144, 120);
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.OnOK);

            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(225, 120);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";

            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(312, 155);
            this.Controls.Add(userNameLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Logon";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
