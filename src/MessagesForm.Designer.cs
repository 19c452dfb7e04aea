namespace CaldaVan.DesktopClient
{
    partial class MessagesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.outputTextBox = new System.Windows.Forms.TextBox();
            this.setupFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.messageTypesGroupBox = new System.Windows.Forms.GroupBox();
            this.commCheckBox = new System.Windows.Forms.CheckBox();
            this.translationCheckBox = new System.Windows.Forms.CheckBox();
            this.driverCheckBox = new System.Windows.Forms.CheckBox();
            this.engineCheckBox = new System.Windows.Forms.CheckBox();
            this.destinationsGroupBox = new System.Windows.Forms.GroupBox();
            this.deleteAtStartupCheckBox = new System.Windows.Forms.CheckBox();
            this.filenameTextBox = new System.Windows.Forms.TextBox();
            this.filenameLabel = new System.Windows.Forms.Label();
            this.fileCheckBox = new System.Windows.Forms.CheckBox();
            this.outputDebugCheckBox = new System.Windows.Forms.CheckBox();
            this.clearButton = new System.Windows.Forms.Button();
            this.reconnectTimer = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel.SuspendLayout();
            this.setupFlowLayoutPanel.SuspendLayout();
            this.messageTypesGroupBox.SuspendLayout();
            this.destinationsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel.Controls.Add(this.outputTextBox);
            this.flowLayoutPanel.Controls.Add(this.setupFlowLayoutPanel);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(784, 334);
            this.flowLayoutPanel.TabIndex = 0;
            this.flowLayoutPanel.Resize += new System.EventHandler(this.OnResize);
            // 
            // outputTextBox
            // 
            this.outputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flowLayoutPanel.SetFlowBreak(this.outputTextBox, true);
            this.outputTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outputTextBox.Location = new System.Drawing.Point(3, 3);
            this.outputTextBox.Multiline = true;
            this.outputTextBox.Name = "outputTextBox";
            this.outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.outputTextBox.Size = new System.Drawing.Size(588, 325);
            this.outputTextBox.TabIndex = 0;
            this.outputTextBox.WordWrap = false;
            // 
            // setupFlowLayoutPanel
            // 
            this.setupFlowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.setupFlowLayoutPanel.Controls.Add(this.messageTypesGroupBox);
            this.setupFlowLayoutPanel.Controls.Add(this.destinationsGroupBox);
            this.setupFlowLayoutPanel.Controls.Add(this.clearButton);
            this.setupFlowLayoutPanel.Location = new System.Drawing.Point(597, 3);
            this.setupFlowLayoutPanel.Name = "setupFlowLayoutPanel";
            this.setupFlowLayoutPanel.Size = new System.Drawing.Size(178, 324);
            this.setupFlowLayoutPanel.TabIndex = 1;
            // 
            // messageTypesGroupBox
            // 
            this.messageTypesGroupBox.Controls.Add(this.commCheckBox);
            this.messageTypesGroupBox.Controls.Add(this.translationCheckBox);
            this.messageTypesGroupBox.Controls.Add(this.driverCheckBox);
            this.messageTypesGroupBox.Controls.Add(this.engineCheckBox);
            this.messageTypesGroupBox.Location = new System.Drawing.Point(3, 3);
            this.messageTypesGroupBox.Name = "messageTypesGroupBox";
            this.messageTypesGroupBox.Size = new System.Drawing.Size(168, 121);
            this.messageTypesGroupBox.TabIndex = 0;
            this.messageTypesGroupBox.TabStop = false;
            this.messageTypesGroupBox.Text = "Message Types";
            // 
            // commCheckBox
            // 
            this.commCheckBox.AutoSize = true;
            this.commCheckBox.Location = new System.Drawing.Point(13, 92);
            this.commCheckBox.Name = "commCheckBox";
            this.commCheckBox.Size = new System.Drawing.Size(55, 17);
            this.commCheckBox.TabIndex = 3;
            this.commCheckBox.Text = "Comm";
            this.commCheckBox.UseVisualStyleBackColor = true;
            this.commCheckBox.CheckedChanged += new System.EventHandler(this.OnCommChanged);
            // 
            // translationCheckBox
            // 
            this.translationCheckBox.AutoSize = true;
            this.translationCheckBox.Location = new System.Drawing.Point(13, 69);
            this.translationCheckBox.Name = "translationCheckBox";
            this.translationCheckBox.Size = new System.Drawing.Size(78, 17);
            this.translationCheckBox.TabIndex = 2;
            this.translationCheckBox.Text = "Translation";
            this.translationCheckBox.UseVisualStyleBackColor = true;
            this.translationCheckBox.CheckedChanged += new System.EventHandler(this.OnTranslationChanged);
            // 
            // driverCheckBox
            // 
            this.driverCheckBox.AutoSize = true;
            this.driverCheckBox.Location = new System.Drawing.Point(13, 46);
            this.driverCheckBox.Name = "driverCheckBox";
            this.driverCheckBox.Size = new System.Drawing.Size(54, 17);
            this.driverCheckBox.TabIndex = 1;
            this.driverCheckBox.Text = "Driver";
            this.driverCheckBox.UseVisualStyleBackColor = true;
            this.driverCheckBox.CheckedChanged += new System.EventHandler(this.OnDriverChanged);
            // 
            // engineCheckBox
            // 
            this.engineCheckBox.AutoSize = true;
            this.engineCheckBox.Location = new System.Drawing.Point(13, 23);
            this.engineCheckBox.Name = "engineCheckBox";
            this.engineCheckBox.Size = new System.Drawing.Size(59, 17);
            this.engineCheckBox.TabIndex = 0;
            this.engineCheckBox.Text = "Engine";
            this.engineCheckBox.UseVisualStyleBackColor = true;
            this.engineCheckBox.CheckedChanged += new System.EventHandler(this.OnEngineChanged);
            // 
            // destinationsGroupBox
            // 
            this.destinationsGroupBox.Controls.Add(this.deleteAtStartupCheckBox);
            this.destinationsGroupBox.Controls.Add(this.filenameTextBox);
            this.destinationsGroupBox.Controls.Add(this.filenameLabel);
            this.destinationsGroupBox.Controls.Add(this.fileCheckBox);
            this.destinationsGroupBox.Controls.Add(this.outputDebugCheckBox);
            this.destinationsGroupBox.Location = new System.Drawing.Point(3, 130);
            this.destinationsGroupBox.Name = "destinationsGroupBox";
            this.destinationsGroupBox.Size = new System.Drawing.Size(168, 132);
            this.destinationsGroupBox.TabIndex = 1;
            this.destinationsGroupBox.TabStop = false;
            this.destinationsGroupBox.Text = "Destinations";
            // 
            // deleteAtStartupCheckBox
            // 
            this.deleteAtStartupCheckBox.AutoSize = true;
            this.deleteAtStartupCheckBox.Location = new System.Drawing.Point(35, 106);
            this.deleteAtStartupCheckBox.Name = "deleteAtStartupCheckBox";
            this.deleteAtStartupCheckBox.Size = new System.Drawing.Size(107, 17);
            this.deleteAtStartupCheckBox.TabIndex = 4;
            this.deleteAtStartupCheckBox.Text = "Delete At Startup";
            this.deleteAtStartupCheckBox.UseVisualStyleBackColor = true;
            this.deleteAtStartupCheckBox.CheckedChanged += new System.EventHandler(this.OnDeleteAtStartupChanged);
            // 
            // filenameTextBox
            // 
            this.filenameTextBox.Location = new System.Drawing.Point(35, 80);
            this.filenameTextBox.Name = "filenameTextBox";
            this.filenameTextBox.Size = new System.Drawing.Size(127, 20);
            this.filenameTextBox.TabIndex = 3;
            this.filenameTextBox.Leave += new System.EventHandler(this.OnFilenameChanged);
            // 
            // filenameLabel
            // 
            this.filenameLabel.AutoSize = true;
            this.filenameLabel.Location = new System.Drawing.Point(32, 64);
            this.filenameLabel.Name = "filenameLabel";
            this.filenameLabel.Size = new System.Drawing.Size(49, 13);
            this.filenameLabel.TabIndex = 2;
            this.filenameLabel.Text = "Filename";
            // 
            // fileCheckBox
            // 
            this.fileCheckBox.AutoSize = true;
            this.fileCheckBox.Location = new System.Drawing.Point(13, 44);
            this.fileCheckBox.Name = "fileCheckBox";
            this.fileCheckBox.Size = new System.Drawing.Size(42, 17);
            this.fileCheckBox.TabIndex = 1;
            this.fileCheckBox.Text = "File";
            this.fileCheckBox.UseVisualStyleBackColor = true;
            this.fileCheckBox.CheckedChanged += new System.EventHandler(this.OnFileChanged);
            // 
            // outputDebugCheckBox
            // 
            this.outputDebugCheckBox.AutoSize = true;
            this.outputDebugCheckBox.Location = new System.Drawing.Point(13, 20);
            this.outputDebugCheckBox.Name = "outputDebugCheckBox";
            this.outputDebugCheckBox.Size = new System.Drawing.Size(93, 17);
            this.outputDebugCheckBox.TabIndex = 0;
            this.outputDebugCheckBox.Text = "Output Debug";
            this.outputDebugCheckBox.UseVisualStyleBackColor = true;
            this.outputDebugCheckBox.CheckedChanged += new System.EventHandler(this.OnOutputDebugChanged);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.clearButton.Location = new System.Drawing.Point(48, 268);
            this.clearButton.Margin = new System.Windows.Forms.Padding(48, 3, 3, 3);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(75, 23);
            this.clearButton.TabIndex = 2;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.OnClear);
            // 
            // reconnectTimer
            // 
            this.reconnectTimer.Enabled = true;
            this.reconnectTimer.Interval = 5000;
            this.reconnectTimer.Tick += new System.EventHandler(this.OnTick);
            // 
            // MessagesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 334);
            this.Controls.Add(this.flowLayoutPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 325);
            this.Name = "MessagesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Messages";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.setupFlowLayoutPanel.ResumeLayout(false);
            this.messageTypesGroupBox.ResumeLayout(false);
            this.messageTypesGroupBox.PerformLayout();
            this.destinationsGroupBox.ResumeLayout(false);
            this.destinationsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.TextBox outputTextBox;
        private System.Windows.Forms.FlowLayoutPanel setupFlowLayoutPanel;
        private System.Windows.Forms.GroupBox messageTypesGroupBox;
        private System.Windows.Forms.CheckBox engineCheckBox;
        private System.Windows.Forms.CheckBox driverCheckBox;
        private System.Windows.Forms.CheckBox translationCheckBox;
        private System.Windows.Forms.CheckBox commCheckBox;
        private System.Windows.Forms.GroupBox destinationsGroupBox;
        private System.Windows.Forms.CheckBox outputDebugCheckBox;
        private System.Windows.Forms.CheckBox fileCheckBox;
        private System.Windows.Forms.CheckBox deleteAtStartupCheckBox;
        private System.Windows.Forms.TextBox filenameTextBox;
        private System.Windows.Forms.Label filenameLabel;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Timer reconnectTimer;
    }
}
