namespace CaldaVan.DesktopClient
{
    partial class AboutForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose ( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose ( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.aboutTab = new System.Windows.Forms.TabPage();
            this.productLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.licenseLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.eulaTab = new System.Windows.Forms.TabPage();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.versionTab = new System.Windows.Forms.TabPage();
            this.versionGrid = new System.Windows.Forms.DataGridView();
            this.fileColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.versionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.licenseTab = new System.Windows.Forms.TabPage();
            this.driverClassList = new System.Windows.Forms.ListBox();
            this.driverClassLabel = new System.Windows.Forms.Label();
            this.moduleList = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.quantitiesGroup = new System.Windows.Forms.GroupBox();
            this.cameras = new System.Windows.Forms.Label();
            this.camerasLabel = new System.Windows.Forms.Label();
            this.readers = new System.Windows.Forms.Label();
            this.readersLabel = new System.Windows.Forms.Label();
            this.io = new System.Windows.Forms.Label();
            this.ioLabel = new System.Windows.Forms.Label();
            this.clients = new System.Windows.Forms.Label();
            this.clientsLabel = new System.Windows.Forms.Label();
            this.smaGroup = new System.Windows.Forms.GroupBox();
            this.smaExpiration = new System.Windows.Forms.Label();
            this.smaExpirationLabel = new System.Windows.Forms.Label();
            this.smaNumber = new System.Windows.Forms.Label();
            this.smaNumberLabel = new System.Windows.Forms.Label();
            this.licenseGroup = new System.Windows.Forms.GroupBox();
            this.licenseExpiration = new System.Windows.Forms.Label();
            this.licenseExpirationLabel = new System.Windows.Forms.Label();
            this.licenseNumber = new System.Windows.Forms.Label();
            this.licenseNumberLabel = new System.Windows.Forms.Label();
            this.offlineUpdateButton = new System.Windows.Forms.Button();
            this.keyNumber = new System.Windows.Forms.Label();
            this.keyNumberLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.aboutTab.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize ) ( this.pictureBox1 ) ).BeginInit();
            this.eulaTab.SuspendLayout();
            this.versionTab.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize ) ( this.versionGrid ) ).BeginInit();
            this.licenseTab.SuspendLayout();
            this.quantitiesGroup.SuspendLayout();
            this.smaGroup.SuspendLayout();
            this.licenseGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add ( this.aboutTab );
            this.tabControl.Controls.Add ( this.eulaTab );
            this.tabControl.Controls.Add ( this.versionTab );
            this.tabControl.Controls.Add ( this.licenseTab );
            this.tabControl.Location = new System.Drawing.Point ( 0, 0 );
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size ( 414, 450 );
            this.tabControl.TabIndex = 4;
            // 
            // aboutTab
            // 
            this.aboutTab.BackColor = System.Drawing.SystemColors.Control;
            this.aboutTab.Controls.Add ( this.productLabel );
            this.aboutTab.Controls.Add ( this.versionLabel );
            this.aboutTab.Controls.Add ( this.copyrightLabel );
            this.aboutTab.Controls.Add ( this.licenseLabel );
            this.aboutTab.Controls.Add ( this.pictureBox1 );
            this.aboutTab.Location = new System.Drawing.Point ( 4, 22 );
            this.aboutTab.Name = "aboutTab";
            this.aboutTab.Padding = new System.Windows.Forms.Padding ( 3 );
            this.aboutTab.Size = new System.Drawing.Size ( 406, 424 );
            this.aboutTab.TabIndex = 0;
            this.aboutTab.Text = "About";
            // 
            // productLabel
            // 
            this.productLabel.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.productLabel.Location = new System.Drawing.Point ( 1, 132 );
            this.productLabel.Margin = new System.Windows.Forms.Padding ( 0 );
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new System.Drawing.Size ( 400, 23 );
            this.productLabel.TabIndex = 8;
            this.productLabel.Text = "CaldaVan";
            this.productLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point ( 1, 203 );
            this.versionLabel.Margin = new System.Windows.Forms.Padding ( 0 );
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size ( 400, 17 );
            this.versionLabel.TabIndex = 7;
            this.versionLabel.Text = "Version 4.0.0";
            this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.Location = new System.Drawing.Point ( 1, 184 );
            this.copyrightLabel.Margin = new System.Windows.Forms.Padding ( 0 );
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new System.Drawing.Size ( 400, 17 );
            this.copyrightLabel.TabIndex = 6;
            this.copyrightLabel.Text = "Copyright © 1999-2017, MELVANIA, LLC";
            this.copyrightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // licenseLabel
            // 
            this.licenseLabel.Location = new System.Drawing.Point ( 1, 160 );
            this.licenseLabel.Margin = new System.Windows.Forms.Padding ( 0 );
            this.licenseLabel.Name = "licenseLabel";
            this.licenseLabel.Size = new System.Drawing.Size ( 400, 17 );
            this.licenseLabel.TabIndex = 5;
            this.licenseLabel.Text = "Provided under license to";
            this.licenseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point ( 1, 0 );
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size ( 400, 124 );
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // eulaTab
            // 
            this.eulaTab.Controls.Add ( this.richTextBox );
            this.eulaTab.Location = new System.Drawing.Point ( 4, 22 );
            this.eulaTab.Name = "eulaTab";
            this.eulaTab.Padding = new System.Windows.Forms.Padding ( 3 );
            this.eulaTab.Size = new System.Drawing.Size ( 406, 424 );
            this.eulaTab.TabIndex = 1;
            this.eulaTab.Text = "EULA";
            this.eulaTab.UseVisualStyleBackColor = true;
            // 
            // richTextBox
            // 
            this.richTextBox.Location = new System.Drawing.Point ( 0, 0 );
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size ( 410, 428 );
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            // 
            // versionTab
            // 
            this.versionTab.Controls.Add ( this.versionGrid );
            this.versionTab.Location = new System.Drawing.Point ( 4, 22 );
            this.versionTab.Name = "versionTab";
            this.versionTab.Padding = new System.Windows.Forms.Padding ( 3 );
            this.versionTab.Size = new System.Drawing.Size ( 406, 424 );
            this.versionTab.TabIndex = 2;
            this.versionTab.Text = "Version";
            this.versionTab.UseVisualStyleBackColor = true;
            // 
            // versionGrid
            // 
            this.versionGrid.AllowUserToAddRows = false;
            this.versionGrid.AllowUserToDeleteRows = false;
            this.versionGrid.AllowUserToResizeRows = false;
            this.versionGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.versionGrid.Columns.AddRange ( new System.Windows.Forms.DataGridViewColumn[] {
            this.fileColumn,
            this.versionColumn,
            this.dateColumn} );
            this.versionGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.versionGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.versionGrid.Location = new System.Drawing.Point ( 3, 3 );
            this.versionGrid.MultiSelect = false;
            this.versionGrid.Name = "versionGrid";
            this.versionGrid.ReadOnly = true;
            this.versionGrid.RowHeadersVisible = false;
            this.versionGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.versionGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.versionGrid.Size = new System.Drawing.Size ( 400, 418 );
            this.versionGrid.TabIndex = 0;
            // 
            // fileColumn
            // 
            this.fileColumn.HeaderText = "File";
            this.fileColumn.Name = "fileColumn";
            this.fileColumn.ReadOnly = true;
            this.fileColumn.Width = 160;
            // 
            // versionColumn
            // 
            this.versionColumn.HeaderText = "Version";
            this.versionColumn.Name = "versionColumn";
            this.versionColumn.ReadOnly = true;
            this.versionColumn.Width = 80;
            // 
            // dateColumn
            // 
            this.dateColumn.HeaderText = "Date";
            this.dateColumn.Name = "dateColumn";
            this.dateColumn.ReadOnly = true;
            this.dateColumn.Width = 152;
            // 
            // licenseTab
            // 
            this.licenseTab.Controls.Add ( this.driverClassList );
            this.licenseTab.Controls.Add ( this.driverClassLabel );
            this.licenseTab.Controls.Add ( this.moduleList );
            this.licenseTab.Controls.Add ( this.label1 );
            this.licenseTab.Controls.Add ( this.quantitiesGroup );
            this.licenseTab.Controls.Add ( this.smaGroup );
            this.licenseTab.Controls.Add ( this.licenseGroup );
            this.licenseTab.Controls.Add ( this.offlineUpdateButton );
            this.licenseTab.Controls.Add ( this.keyNumber );
            this.licenseTab.Controls.Add ( this.keyNumberLabel );
            this.licenseTab.Location = new System.Drawing.Point ( 4, 22 );
            this.licenseTab.Name = "licenseTab";
            this.licenseTab.Padding = new System.Windows.Forms.Padding ( 3 );
            this.licenseTab.Size = new System.Drawing.Size ( 406, 424 );
            this.licenseTab.TabIndex = 3;
            this.licenseTab.Text = "License";
            this.licenseTab.UseVisualStyleBackColor = true;
            // 
            // driverClassList
            // 
            this.driverClassList.FormattingEnabled = true;
            this.driverClassList.Location = new System.Drawing.Point ( 206, 271 );
            this.driverClassList.Name = "driverClassList";
            this.driverClassList.Size = new System.Drawing.Size ( 198, 147 );
            this.driverClassList.TabIndex = 15;
            // 
            // driverClassLabel
            // 
            this.driverClassLabel.AutoSize = true;
            this.driverClassLabel.Location = new System.Drawing.Point ( 206, 255 );
            this.driverClassLabel.Name = "driverClassLabel";
            this.driverClassLabel.Size = new System.Drawing.Size ( 94, 13 );
            this.driverClassLabel.TabIndex = 14;
            this.driverClassLabel.Text = "Driver Class Count";
            // 
            // moduleList
            // 
            this.moduleList.FormattingEnabled = true;
            this.moduleList.Location = new System.Drawing.Point ( 5, 271 );
            this.moduleList.Name = "moduleList";
            this.moduleList.Size = new System.Drawing.Size ( 198, 147 );
            this.moduleList.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point ( 5, 255 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size ( 89, 13 );
            this.label1.TabIndex = 12;
            this.label1.Text = "Enabled Modules";
            // 
            // quantitiesGroup
            // 
            this.quantitiesGroup.Controls.Add ( this.cameras );
            this.quantitiesGroup.Controls.Add ( this.camerasLabel );
            this.quantitiesGroup.Controls.Add ( this.readers );
            this.quantitiesGroup.Controls.Add ( this.readersLabel );
            this.quantitiesGroup.Controls.Add ( this.io );
            this.quantitiesGroup.Controls.Add ( this.ioLabel );
            this.quantitiesGroup.Controls.Add ( this.clients );
            this.quantitiesGroup.Controls.Add ( this.clientsLabel );
            this.quantitiesGroup.Location = new System.Drawing.Point ( 5, 171 );
            this.quantitiesGroup.Name = "quantitiesGroup";
            this.quantitiesGroup.Size = new System.Drawing.Size ( 397, 81 );
            this.quantitiesGroup.TabIndex = 11;
            this.quantitiesGroup.TabStop = false;
            this.quantitiesGroup.Text = "License Quantities";
            // 
            // cameras
            // 
            this.cameras.Location = new System.Drawing.Point ( 264, 38 );
            this.cameras.Name = "cameras";
            this.cameras.Size = new System.Drawing.Size ( 100, 13 );
            this.cameras.TabIndex = 9;
            // 
            // camerasLabel
            // 
            this.camerasLabel.AutoSize = true;
            this.camerasLabel.Location = new System.Drawing.Point ( 209, 38 );
            this.camerasLabel.Name = "camerasLabel";
            this.camerasLabel.Size = new System.Drawing.Size ( 51, 13 );
            this.camerasLabel.TabIndex = 8;
            this.camerasLabel.Text = "Cameras:";
            // 
            // readers
            // 
            this.readers.Location = new System.Drawing.Point ( 264, 20 );
            this.readers.Name = "readers";
            this.readers.Size = new System.Drawing.Size ( 100, 13 );
            this.readers.TabIndex = 7;
            // 
            // readersLabel
            // 
            this.readersLabel.AutoSize = true;
            this.readersLabel.Location = new System.Drawing.Point ( 209, 20 );
            this.readersLabel.Name = "readersLabel";
            this.readersLabel.Size = new System.Drawing.Size ( 50, 13 );
            this.readersLabel.TabIndex = 6;
            this.readersLabel.Text = "Readers:";
            // 
            // io
            // 
            this.io.Location = new System.Drawing.Point ( 107, 38 );
            this.io.Name = "io";
            this.io.Size = new System.Drawing.Size ( 100, 13 );
            this.io.TabIndex = 5;
            // 
            // ioLabel
            // 
            this.ioLabel.AutoSize = true;
            this.ioLabel.Location = new System.Drawing.Point ( 76, 38 );
            this.ioLabel.Name = "ioLabel";
            this.ioLabel.Size = new System.Drawing.Size ( 26, 13 );
            this.ioLabel.TabIndex = 4;
            this.ioLabel.Text = "I/O:";
            // 
            // clients
            // 
            this.clients.Location = new System.Drawing.Point ( 107, 20 );
            this.clients.Name = "clients";
            this.clients.Size = new System.Drawing.Size ( 100, 13 );
            this.clients.TabIndex = 1;
            // 
            // clientsLabel
            // 
            this.clientsLabel.AutoSize = true;
            this.clientsLabel.Location = new System.Drawing.Point ( 6, 20 );
            this.clientsLabel.Name = "clientsLabel";
            this.clientsLabel.Size = new System.Drawing.Size ( 96, 13 );
            this.clientsLabel.TabIndex = 0;
            this.clientsLabel.Text = "Concurrent Clients:";
            // 
            // smaGroup
            // 
            this.smaGroup.Controls.Add ( this.smaExpiration );
            this.smaGroup.Controls.Add ( this.smaExpirationLabel );
            this.smaGroup.Controls.Add ( this.smaNumber );
            this.smaGroup.Controls.Add ( this.smaNumberLabel );
            this.smaGroup.Location = new System.Drawing.Point ( 5, 101 );
            this.smaGroup.Name = "smaGroup";
            this.smaGroup.Size = new System.Drawing.Size ( 397, 69 );
            this.smaGroup.TabIndex = 10;
            this.smaGroup.TabStop = false;
            this.smaGroup.Text = "Software Maintenance Agreement";
            // 
            // smaExpiration
            // 
            this.smaExpiration.AutoSize = true;
            this.smaExpiration.Location = new System.Drawing.Point ( 99, 42 );
            this.smaExpiration.Name = "smaExpiration";
            this.smaExpiration.Size = new System.Drawing.Size ( 0, 13 );
            this.smaExpiration.TabIndex = 8;
            // 
            // smaExpirationLabel
            // 
            this.smaExpirationLabel.AutoSize = true;
            this.smaExpirationLabel.Location = new System.Drawing.Point ( 30, 42 );
            this.smaExpirationLabel.Name = "smaExpirationLabel";
            this.smaExpirationLabel.Size = new System.Drawing.Size ( 56, 13 );
            this.smaExpirationLabel.TabIndex = 7;
            this.smaExpirationLabel.Text = "Expiration:";
            // 
            // smaNumber
            // 
            this.smaNumber.Font = new System.Drawing.Font ( "Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.smaNumber.Location = new System.Drawing.Point ( 98, 17 );
            this.smaNumber.Name = "smaNumber";
            this.smaNumber.Size = new System.Drawing.Size ( 217, 18 );
            this.smaNumber.TabIndex = 6;
            // 
            // smaNumberLabel
            // 
            this.smaNumberLabel.AutoSize = true;
            this.smaNumberLabel.Location = new System.Drawing.Point ( 20, 20 );
            this.smaNumberLabel.Name = "smaNumberLabel";
            this.smaNumberLabel.Size = new System.Drawing.Size ( 66, 13 );
            this.smaNumberLabel.TabIndex = 5;
            this.smaNumberLabel.Text = "SMA Status:";
            // 
            // licenseGroup
            // 
            this.licenseGroup.Controls.Add ( this.licenseExpiration );
            this.licenseGroup.Controls.Add ( this.licenseExpirationLabel );
            this.licenseGroup.Controls.Add ( this.licenseNumber );
            this.licenseGroup.Controls.Add ( this.licenseNumberLabel );
            this.licenseGroup.Location = new System.Drawing.Point ( 5, 31 );
            this.licenseGroup.Name = "licenseGroup";
            this.licenseGroup.Size = new System.Drawing.Size ( 397, 69 );
            this.licenseGroup.TabIndex = 9;
            this.licenseGroup.TabStop = false;
            this.licenseGroup.Text = "License";
            // 
            // licenseExpiration
            // 
            this.licenseExpiration.AutoSize = true;
            this.licenseExpiration.Location = new System.Drawing.Point ( 99, 42 );
            this.licenseExpiration.Name = "licenseExpiration";
            this.licenseExpiration.Size = new System.Drawing.Size ( 0, 13 );
            this.licenseExpiration.TabIndex = 8;
            // 
            // licenseExpirationLabel
            // 
            this.licenseExpirationLabel.AutoSize = true;
            this.licenseExpirationLabel.Location = new System.Drawing.Point ( 37, 42 );
            this.licenseExpirationLabel.Name = "licenseExpirationLabel";
            this.licenseExpirationLabel.Size = new System.Drawing.Size ( 56, 13 );
            this.licenseExpirationLabel.TabIndex = 7;
            this.licenseExpirationLabel.Text = "Expiration:";
            // 
            // licenseNumber
            // 
            this.licenseNumber.Font = new System.Drawing.Font ( "Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.licenseNumber.Location = new System.Drawing.Point ( 98, 17 );
            this.licenseNumber.Name = "licenseNumber";
            this.licenseNumber.Size = new System.Drawing.Size ( 217, 18 );
            this.licenseNumber.TabIndex = 6;
            // 
            // licenseNumberLabel
            // 
            this.licenseNumberLabel.AutoSize = true;
            this.licenseNumberLabel.Location = new System.Drawing.Point ( 13, 20 );
            this.licenseNumberLabel.Name = "licenseNumberLabel";
            this.licenseNumberLabel.Size = new System.Drawing.Size ( 80, 13 );
            this.licenseNumberLabel.TabIndex = 5;
            this.licenseNumberLabel.Text = "License Status:";
            // 
            // offlineUpdateButton
            // 
            this.offlineUpdateButton.Location = new System.Drawing.Point ( 318, 7 );
            this.offlineUpdateButton.Name = "offlineUpdateButton";
            this.offlineUpdateButton.Size = new System.Drawing.Size ( 85, 23 );
            this.offlineUpdateButton.TabIndex = 2;
            this.offlineUpdateButton.Text = "Offline Update";
            this.offlineUpdateButton.UseVisualStyleBackColor = true;
            this.offlineUpdateButton.Click += new System.EventHandler ( this.OnOfflineUpdate );
            // 
            // keyNumber
            // 
            this.keyNumber.Font = new System.Drawing.Font ( "Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.keyNumber.Location = new System.Drawing.Point ( 103, 9 );
            this.keyNumber.Name = "keyNumber";
            this.keyNumber.Size = new System.Drawing.Size ( 119, 18 );
            this.keyNumber.TabIndex = 1;
            // 
            // keyNumberLabel
            // 
            this.keyNumberLabel.AutoSize = true;
            this.keyNumberLabel.Location = new System.Drawing.Point ( 10, 12 );
            this.keyNumberLabel.Name = "keyNumberLabel";
            this.keyNumberLabel.Size = new System.Drawing.Size ( 87, 13 );
            this.keyNumberLabel.TabIndex = 0;
            this.keyNumberLabel.Text = "License Number:";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point ( 329, 451 );
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size ( 75, 23 );
            this.closeButton.TabIndex = 5;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler ( this.OnCancel );
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size ( 415, 476 );
            this.ControlBox = false;
            this.Controls.Add ( this.closeButton );
            this.Controls.Add ( this.tabControl );
            this.Name = "AboutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler ( this.OnFormClosing );
            this.Load += new System.EventHandler ( this.OnLoad );
            this.tabControl.ResumeLayout ( false );
            this.aboutTab.ResumeLayout ( false );
            ( ( System.ComponentModel.ISupportInitialize ) ( this.pictureBox1 ) ).EndInit();
            this.eulaTab.ResumeLayout ( false );
            this.versionTab.ResumeLayout ( false );
            ( ( System.ComponentModel.ISupportInitialize ) ( this.versionGrid ) ).EndInit();
            this.licenseTab.ResumeLayout ( false );
            this.licenseTab.PerformLayout();
            this.quantitiesGroup.ResumeLayout ( false );
            this.quantitiesGroup.PerformLayout();
            this.smaGroup.ResumeLayout ( false );
            this.smaGroup.PerformLayout();
            this.licenseGroup.ResumeLayout ( false );
            this.licenseGroup.PerformLayout();
            this.ResumeLayout ( false );
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage aboutTab;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label copyrightLabel;
        private System.Windows.Forms.Label licenseLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabPage eulaTab;
        private System.Windows.Forms.TabPage versionTab;
        private System.Windows.Forms.DataGridView versionGrid;
        private System.Windows.Forms.TabPage licenseTab;
        private System.Windows.Forms.Button offlineUpdateButton;
        private System.Windows.Forms.Label keyNumber;
        private System.Windows.Forms.Label keyNumberLabel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.GroupBox licenseGroup;
        private System.Windows.Forms.Label licenseExpirationLabel;
        private System.Windows.Forms.Label licenseNumber;
        private System.Windows.Forms.Label licenseNumberLabel;
        private System.Windows.Forms.ListBox driverClassList;
        private System.Windows.Forms.Label driverClassLabel;
        private System.Windows.Forms.ListBox moduleList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox quantitiesGroup;
        private System.Windows.Forms.Label cameras;
        private System.Windows.Forms.Label camerasLabel;
        private System.Windows.Forms.Label readers;
        private System.Windows.Forms.Label readersLabel;
        private System.Windows.Forms.Label io;
        private System.Windows.Forms.Label ioLabel;
        private System.Windows.Forms.Label clients;
        private System.Windows.Forms.Label clientsLabel;
        private System.Windows.Forms.GroupBox smaGroup;
        private System.Windows.Forms.Label smaExpiration;
        private System.Windows.Forms.Label smaExpirationLabel;
        private System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.Label licenseExpiration;
        private System.Windows.Forms.Label smaNumber;
        private System.Windows.Forms.Label smaNumberLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn versionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateColumn;
    }
}
