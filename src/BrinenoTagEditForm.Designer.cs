namespace CaldaVan.DesktopClient
{
    partial class BrinenoTagEditForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox viewSelectGroupBox;
        private System.Windows.Forms.RadioButton unassignedTags;
        private System.Windows.Forms.RadioButton assignedTags;
        private System.Windows.Forms.RadioButton allTags;
        private System.Windows.Forms.DataGridView tagGrid;
        private System.Windows.Forms.Button addTagButton;
        private System.Windows.Forms.Button deleteTagButton;
        private System.Windows.Forms.GroupBox tagDetailsGroupBox;
        private System.Windows.Forms.DateTimePicker admissionDatePicker;
        private System.Windows.Forms.Label admissionDateLabel;
        private System.Windows.Forms.ComboBox assignedToCombo;
        private System.Windows.Forms.TextBox roomEdit;
        private System.Windows.Forms.Label assignedToLabel;
        private System.Windows.Forms.Label roomLabel;
        private System.Windows.Forms.TextBox middleNameEdit;
        private System.Windows.Forms.TextBox firstNameEdit;
        private System.Windows.Forms.TextBox lastNameEdit;
        private System.Windows.Forms.Label middleLabel;
        private System.Windows.Forms.Label firstNameLabel;
        private System.Windows.Forms.Label lastNameLabel;
        private System.Windows.Forms.Button admitButton;
        private System.Windows.Forms.Button dischargeButton;
        private System.Windows.Forms.Button reassignButton;
        private System.Windows.Forms.Button resetAlarmButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button deletePhotoButton;
        private System.Windows.Forms.Button loadPhotoButton;
        private System.Windows.Forms.PictureBox photoPictureBox;
        private System.Windows.Forms.TextBox descriptionEdit;
        private System.Windows.Forms.Label photoIDLabel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn tagNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn roomColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn lowBatteryColumn;
        private System.Windows.Forms.GroupBox downloadGroup;
        private System.Windows.Forms.Button downloadButton;
        private System.Windows.Forms.ComboBox downloadAreaCombo;
        private System.Windows.Forms.Label downloadAreaLabel;

        /// <summary>
        /// Standard dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.viewSelectGroupBox = new System.Windows.Forms.GroupBox();
            this.unassignedTags = new System.Windows.Forms.RadioButton();
            this.assignedTags = new System.Windows.Forms.RadioButton();
            this.allTags = new System.Windows.Forms.RadioButton();
            this.tagGrid = new System.Windows.Forms.DataGridView();
            this.tagNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.roomColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lowBatteryColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.addTagButton = new System.Windows.Forms.Button();
            this.deleteTagButton = new System.Windows.Forms.Button();
            this.tagDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.deletePhotoButton = new System.Windows.Forms.Button();
            this.loadPhotoButton = new System.Windows.Forms.Button();
            this.photoPictureBox = new System.Windows.Forms.PictureBox();
            this.descriptionEdit = new System.Windows.Forms.TextBox();
            this.photoIDLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.admissionDatePicker = new System.Windows.Forms.DateTimePicker();
            this.admissionDateLabel = new System.Windows.Forms.Label();
            this.assignedToCombo = new System.Windows.Forms.ComboBox();
            this.roomEdit = new System.Windows.Forms.TextBox();
            this.assignedToLabel = new System.Windows.Forms.Label();
            this.roomLabel = new System.Windows.Forms.Label();
            this.middleNameEdit = new System.Windows.Forms.TextBox();
            this.firstNameEdit = new System.Windows.Forms.TextBox();
            this.lastNameEdit = new System.Windows.Forms.TextBox();
            this.middleLabel = new System.Windows.Forms.Label();
            this.firstNameLabel = new System.Windows.Forms.Label();
            this.lastNameLabel = new System.Windows.Forms.Label();
            this.admitButton = new System.Windows.Forms.Button();
            this.dischargeButton = new System.Windows.Forms.Button();
            this.reassignButton = new System.Windows.Forms.Button();
            this.resetAlarmButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.downloadGroup = new System.Windows.Forms.GroupBox();
            this.downloadAreaLabel = new System.Windows.Forms.Label();
            this.downloadAreaCombo = new System.Windows.Forms.ComboBox();
            this.downloadButton = new System.Windows.Forms.Button();
            this.viewSelectGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tagGrid)).BeginInit();
            this.tagDetailsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.photoPictureBox)).BeginInit();
            this.downloadGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewSelectGroupBox
            // 
            this.viewSelectGroupBox.Controls.Add(this.unassignedTags);
            this.viewSelectGroupBox.Controls.Add(this.assignedTags);
            this.viewSelectGroupBox.Controls.Add(this.allTags);
            this.viewSelectGroupBox.Location = new System.Drawing.Point(10, 12);
            this.viewSelectGroupBox.Name = "viewSelectGroupBox";
            this.viewSelectGroupBox.Size = new System.Drawing.Size(451, 43);
            this.viewSelectGroupBox.TabIndex = 0;
            this.viewSelectGroupBox.TabStop = false;
            this.viewSelectGroupBox.Text = "View Select";
            // 
            // unassignedTags
            // 
            this.unassignedTags.AutoSize = true;
            this.unassignedTags.Location = new System.Drawing.Point(234, 19);
            this.unassignedTags.Name = "unassignedTags";
            this.unassignedTags.Size = new System.Drawing.Size(81, 17);
            this.unassignedTags.TabIndex = 2;
            this.unassignedTags.Text = "Unassigned";
            this.unassignedTags.UseVisualStyleBackColor = true;
            this.unassignedTags.CheckedChanged += new System.EventHandler(this.OnSelectedViewChanged);
            // 
            // assignedTags
            // 
            this.assignedTags.AutoSize = true;
            this.assignedTags.Location = new System.Drawing.Point(109, 19);
            this.assignedTags.Name = "assignedTags";
            this.assignedTags.Size = new System.Drawing.Size(68, 17);
            this.assignedTags.TabIndex = 1;
            this.assignedTags.Text = "Assigned";
            this.assignedTags.UseVisualStyleBackColor = true;
            this.assignedTags.CheckedChanged += new System.EventHandler(this.OnSelectedViewChanged);
            // 
            // allTags
            // 
            this.allTags.AutoSize = true;
            this.allTags.Checked = true;
            this.allTags.Location = new System.Drawing.Point(16, 19);
            this.allTags.Name = "allTags";
            this.allTags.Size = new System.Drawing.Size(36, 17);
            this.allTags.TabIndex = 0;
            this.allTags.TabStop = true;
            this.allTags.Text = "All";
            this.allTags.UseVisualStyleBackColor = true;
            this.allTags.CheckedChanged += new System.EventHandler(this.OnSelectedViewChanged);
            // 
            // tagGrid
            // 
            this.tagGrid.AllowUserToAddRows = false;
            this.tagGrid.AllowUserToDeleteRows = false;
            this.tagGrid.AllowUserToResizeColumns = false;
            this.tagGrid.AllowUserToResizeRows = false;
            this.tagGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tagGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tagNumberColumn,
            this.nameColumn,
            this.roomColumn,
            this.lowBatteryColumn});
            this.tagGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.tagGrid.Location = new System.Drawing.Point(10, 61);
            this.tagGrid.MultiSelect = false;
            this.tagGrid.Name = "tagGrid";
            this.tagGrid.RowHeadersVisible = false;
            this.tagGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tagGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tagGrid.Size = new System.Drawing.Size(451, 465);
            this.tagGrid.TabIndex = 1;
            this.tagGrid.SelectionChanged += new System.EventHandler(this.OnSelectedTagChanged);
            // 
            // tagNumberColumn
            // 
            this.tagNumberColumn.HeaderText = "Tag";
            this.tagNumberColumn.Name = "tagNumberColumn";
            this.tagNumberColumn.Width = 50;
            // 
            // nameColumn
            // 
            this.nameColumn.HeaderText = "Patient/Asset";
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.Width = 150;
            // 
            // roomColumn
            //
            this.roomColumn.HeaderText = "Room";
            this.roomColumn.Name = "roomColumn";
            this.roomColumn.Width = 150;
            // 
            // lowBatteryColumn
            //
            this.lowBatteryColumn.HeaderText = "Low Battery";
            this.lowBatteryColumn.Name = "lowBatteryColumn";
            this.lowBatteryColumn.Width = 75;
            //
            // addTagButton
            // 
            this.addTagButton.Location = new System.Drawing.Point(10, 532);
            this.addTagButton.Name = "addTagButton";
            this.addTagButton.Size = new System.Drawing.Size(75, 23);
            this.addTagButton.TabIndex = 2;
            this.addTagButton.Text = "Add";
            this.addTagButton.UseVisualStyleBackColor = true;
            this.addTagButton.Click += new System.EventHandler(this.OnAddTags);
            // 
            // deleteTagButton
            // 
            this.deleteTagButton.Location = new System.Drawing.Point(91, 532);
            this.deleteTagButton.Name = "deleteTagButton";
            this.deleteTagButton.Size = new System.Drawing.Size(75, 23);
            this.deleteTagButton.TabIndex = 3;
            this.deleteTagButton.Text = "Delete";
            this.deleteTagButton.UseVisualStyleBackColor = true;
            this.deleteTagButton.Click += new System.EventHandler(this.OnDeleteTag);
            // 
            // tagDetailsGroupBox
            // 
            this.tagDetailsGroupBox.Controls.Add(this.cancelButton);
            this.tagDetailsGroupBox.Controls.Add(this.applyButton);
            this.tagDetailsGroupBox.Controls.Add(this.deletePhotoButton);
            this.tagDetailsGroupBox.Controls.Add(this.loadPhotoButton);
            this.tagDetailsGroupBox.Controls.Add(this.photoPictureBox);
            this.tagDetailsGroupBox.Controls.Add(this.descriptionEdit);
            this.tagDetailsGroupBox.Controls.Add(this.photoIDLabel);
            this.tagDetailsGroupBox.Controls.Add(this.descriptionLabel);
            this.tagDetailsGroupBox.Controls.Add(this.admissionDatePicker);
            this.tagDetailsGroupBox.Controls.Add(this.admissionDateLabel);
            this.tagDetailsGroupBox.Controls.Add(this.assignedToCombo);
            this.tagDetailsGroupBox.Controls.Add(this.roomEdit);
            this.tagDetailsGroupBox.Controls.Add(this.assignedToLabel);
            this.tagDetailsGroupBox.Controls.Add(this.roomLabel);
            this.tagDetailsGroupBox.Controls.Add(this.middleNameEdit);
            this.tagDetailsGroupBox.Controls.Add(this.firstNameEdit);
            this.tagDetailsGroupBox.Controls.Add(this.lastNameEdit);
            this.tagDetailsGroupBox.Controls.Add(this.middleLabel);
            this.tagDetailsGroupBox.Controls.Add(this.firstNameLabel);
            this.tagDetailsGroupBox.Controls.Add(this.lastNameLabel);
            this.tagDetailsGroupBox.Location = new System.Drawing.Point(467, 12);
            this.tagDetailsGroupBox.Name = "tagDetailsGroupBox";
            this.tagDetailsGroupBox.Size = new System.Drawing.Size(461, 405);
            this.tagDetailsGroupBox.TabIndex = 4;
            this.tagDetailsGroupBox.TabStop = false;
            this.tagDetailsGroupBox.Text = "Tag Details";
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(395, 375);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(58, 23);
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnCancel);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(328, 375);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(58, 23);
            this.applyButton.TabIndex = 18;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.OnApply);
            // 
            // deletePhotoButton
            // 
            this.deletePhotoButton.Location = new System.Drawing.Point(395, 286);
            this.deletePhotoButton.Name = "deletePhotoButton";
            this.deletePhotoButton.Size = new System.Drawing.Size(58, 23);
            this.deletePhotoButton.TabIndex = 17;
            this.deletePhotoButton.Text = "Delete";
            this.deletePhotoButton.UseVisualStyleBackColor = true;
            this.deletePhotoButton.Click += new System.EventHandler(this.OnDeletePhoto);
            // 
            // loadPhotoButton
            // 
            this.loadPhotoButton.Location = new System.Drawing.Point(328, 286);
            this.loadPhotoButton.Name = "loadPhotoButton";
            this.loadPhotoButton.Size = new System.Drawing.Size(58, 23);
            this.loadPhotoButton.TabIndex = 16;
            this.loadPhotoButton.Text = "Load";
            this.loadPhotoButton.UseVisualStyleBackColor = true;
            this.loadPhotoButton.Click += new System.EventHandler(this.OnLoadPhoto);
            // 
            // photoPictureBox
            // 
            this.photoPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPictureBox.Location = new System.Drawing.Point(328, 158);
            this.photoPictureBox.Name = "photoPictureBox";
            this.photoPictureBox.Size = new System.Drawing.Size(125, 125);
            this.photoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.photoPictureBox.TabIndex = 15;
            this.photoPictureBox.TabStop = false;
            // 
            // descriptionEdit
            // 
            this.descriptionEdit.Location = new System.Drawing.Point(11, 158);
            this.descriptionEdit.Multiline = true;
            this.descriptionEdit.Name = "descriptionEdit";
            this.descriptionEdit.Size = new System.Drawing.Size(311, 241);
            this.descriptionEdit.TabIndex = 14;
            // 
            // photoIDLabel
            // 
            this.photoIDLabel.AutoSize = true;
            this.photoIDLabel.Location = new System.Drawing.Point(326, 141);
            this.photoIDLabel.Name = "photoIDLabel";
            this.photoIDLabel.Size = new System.Drawing.Size(49, 13);
            this.photoIDLabel.TabIndex = 13;
            this.photoIDLabel.Text = "Photo ID";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(7, 141);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(60, 13);
            this.descriptionLabel.TabIndex = 12;
            this.descriptionLabel.Text = "Description";
            // 
            // admissionDatePicker
            // 
            this.admissionDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.admissionDatePicker.Location = new System.Drawing.Point(11, 118);
            this.admissionDatePicker.Name = "admissionDatePicker";
            this.admissionDatePicker.Size = new System.Drawing.Size(220, 20);
            this.admissionDatePicker.TabIndex = 11;
            // 
            // admissionDateLabel
            // 
            this.admissionDateLabel.AutoSize = true;
            this.admissionDateLabel.Location = new System.Drawing.Point(7, 101);
            this.admissionDateLabel.Name = "admissionDateLabel";
            this.admissionDateLabel.Size = new System.Drawing.Size(80, 13);
            this.admissionDateLabel.TabIndex = 10;
            this.admissionDateLabel.Text = "Admission Date";
            // 
            // assignedToCombo
            // 
            this.assignedToCombo.FormattingEnabled = true;
            this.assignedToCombo.Items.AddRange(new object[] {
            "Asset",
            "Baby",
            "Personnel",
            "Patient",
            "Resident"});
            this.assignedToCombo.Location = new System.Drawing.Point(330, 76);
            this.assignedToCombo.Name = "assignedToCombo";
            this.assignedToCombo.Size = new System.Drawing.Size(123, 21);
            this.assignedToCombo.TabIndex = 9;
            // 
            // roomEdit
            // 
            this.roomEdit.Location = new System.Drawing.Point(10, 77);
            this.roomEdit.Name = "roomEdit";
            this.roomEdit.Size = new System.Drawing.Size(221, 20);
            this.roomEdit.TabIndex = 8;
            // 
            // assignedToLabel
            // 
            this.assignedToLabel.AutoSize = true;
            this.assignedToLabel.Location = new System.Drawing.Point(328, 60);
            this.assignedToLabel.Name = "assignedToLabel";
            this.assignedToLabel.Size = new System.Drawing.Size(66, 13);
            this.assignedToLabel.TabIndex = 7;
            this.assignedToLabel.Text = "Assigned To";
            // 
            // roomLabel
            // 
            this.roomLabel.AutoSize = true;
            this.roomLabel.Location = new System.Drawing.Point(7, 60);
            this.roomLabel.Name = "roomLabel";
            this.roomLabel.Size = new System.Drawing.Size(87, 13);
            this.roomLabel.TabIndex = 6;
            this.roomLabel.Text = "Room (Required)";
            // 
            // middleNameEdit
            // 
            this.middleNameEdit.Location = new System.Drawing.Point(330, 36);
            this.middleNameEdit.Name = "middleNameEdit";
            this.middleNameEdit.Size = new System.Drawing.Size(123, 20);
            this.middleNameEdit.TabIndex = 5;
            // 
            // firstNameEdit
            // 
            this.firstNameEdit.Location = new System.Drawing.Point(170, 36);
            this.firstNameEdit.Name = "firstNameEdit";
            this.firstNameEdit.Size = new System.Drawing.Size(151, 20);
            this.firstNameEdit.TabIndex = 4;
            // 
            // lastNameEdit
            // 
            this.lastNameEdit.Location = new System.Drawing.Point(9, 36);
            this.lastNameEdit.Name = "lastNameEdit";
            this.lastNameEdit.Size = new System.Drawing.Size(151, 20);
            this.lastNameEdit.TabIndex = 3;
            // 
            // middleLabel
            // 
            this.middleLabel.AutoSize = true;
            this.middleLabel.Location = new System.Drawing.Point(328, 19);
            this.middleLabel.Name = "middleLabel";
            this.middleLabel.Size = new System.Drawing.Size(38, 13);
            this.middleLabel.TabIndex = 2;
            this.middleLabel.Text = "Middle";
            // 
            // firstNameLabel
            // 
            this.firstNameLabel.AutoSize = true;
            this.firstNameLabel.Location = new System.Drawing.Point(168, 19);
            this.firstNameLabel.Name = "firstNameLabel";
            this.firstNameLabel.Size = new System.Drawing.Size(57, 13);
            this.firstNameLabel.TabIndex = 1;
            this.firstNameLabel.Text = "First Name";
            // 
            // lastNameLabel
            // 
            this.lastNameLabel.AutoSize = true;
            this.lastNameLabel.Location = new System.Drawing.Point(7, 19);
            this.lastNameLabel.Name = "lastNameLabel";
            this.lastNameLabel.Size = new System.Drawing.Size(110, 13);
            this.lastNameLabel.TabIndex = 0;
            this.lastNameLabel.Text = "Last Name (Required)";
            // 
            // admitButton
            // 
            this.admitButton.Location = new System.Drawing.Point(467, 423);
            this.admitButton.Name = "admitButton";
            this.admitButton.Size = new System.Drawing.Size(111, 23);
            this.admitButton.TabIndex = 0;
            this.admitButton.Text = "Admit";
            this.admitButton.UseVisualStyleBackColor = true;
            this.admitButton.Click += new System.EventHandler(this.OnAdmit);
            // 
            // dischargeButton
            // 
            this.dischargeButton.Location = new System.Drawing.Point(467, 450);
            this.dischargeButton.Name = "dischargeButton";
            this.dischargeButton.Size = new System.Drawing.Size(111, 23);
            this.dischargeButton.TabIndex = 5;
            this.dischargeButton.Text = "Discharge";
            this.dischargeButton.UseVisualStyleBackColor = true;
            this.dischargeButton.Click += new System.EventHandler(this.OnDischarge);
            // 
            // reassignButton
            // 
            this.reassignButton.Location = new System.Drawing.Point(467, 477);
            this.reassignButton.Name = "reassignButton";
            this.reassignButton.Size = new System.Drawing.Size(111, 23);
            this.reassignButton.TabIndex = 6;
            this.reassignButton.Text = "Reassign";
            this.reassignButton.UseVisualStyleBackColor = true;
            this.reassignButton.Click += new System.EventHandler(OnReassign);
            // 
            // resetAlarmButton
            // 
            this.resetAlarmButton.Location = new System.Drawing.Point(466, 503);
            this.resetAlarmButton.Name = "resetAlarmButton";
            this.resetAlarmButton.Size = new System.Drawing.Size(111, 23);
            this.resetAlarmButton.TabIndex = 7;
            this.resetAlarmButton.Text = "Reset Battery Alarm";
            this.resetAlarmButton.UseVisualStyleBackColor = true;
            this.resetAlarmButton.Click += new System.EventHandler(this.OnResetBatteryAlarm);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(853, 532);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 8;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.OnClose);
            // 
            // downloadGroup
            // 
            this.downloadGroup.Controls.Add(this.downloadButton);
            this.downloadGroup.Controls.Add(this.downloadAreaCombo);
            this.downloadGroup.Controls.Add(this.downloadAreaLabel);
            this.downloadGroup.Location = new System.Drawing.Point(638, 423);
            this.downloadGroup.Name = "downloadGroup";
            this.downloadGroup.Size = new System.Drawing.Size(290, 77);
            this.downloadGroup.TabIndex = 9;
            this.downloadGroup.TabStop = false;
            this.downloadGroup.Text = "Download";
            // 
            // downloadAreaLabel
            // 
            this.downloadAreaLabel.AutoSize = true;
            this.downloadAreaLabel.Location = new System.Drawing.Point(11, 23);
            this.downloadAreaLabel.Name = "downloadAreaLabel";
            this.downloadAreaLabel.Size = new System.Drawing.Size(32, 13);
            this.downloadAreaLabel.TabIndex = 0;
            this.downloadAreaLabel.Text = "Area:";
            // 
            // downloadAreaCombo
            // 
            this.downloadAreaCombo.FormattingEnabled = true;
            this.downloadAreaCombo.Location = new System.Drawing.Point(49, 19);
            this.downloadAreaCombo.Name = "downloadAreaCombo";
            this.downloadAreaCombo.Size = new System.Drawing.Size(233, 21);
            this.downloadAreaCombo.TabIndex = 1;
            // 
            // downloadButton
            // 
            this.downloadButton.Location = new System.Drawing.Point(108, 46);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(75, 23);
            this.downloadButton.TabIndex = 2;
            this.downloadButton.Text = "Download";
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new System.EventHandler(this.OnDownload);
            // 
            // BrinenoTagEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(934, 562);
            this.ControlBox = false;
            this.Controls.Add(this.downloadGroup);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.resetAlarmButton);
            this.Controls.Add(this.reassignButton);
            this.Controls.Add(this.dischargeButton);
            this.Controls.Add(this.admitButton);
            this.Controls.Add(this.tagDetailsGroupBox);
            this.Controls.Add(this.deleteTagButton);
            this.Controls.Add(this.addTagButton);
            this.Controls.Add(this.tagGrid);
            this.Controls.Add(this.viewSelectGroupBox);
            this.Name = "BrinenoTagEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tags";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.viewSelectGroupBox.ResumeLayout(false);
            this.viewSelectGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tagGrid)).EndInit();
            this.tagDetailsGroupBox.ResumeLayout(false);
            this.tagDetailsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.photoPictureBox)).EndInit();
            this.downloadGroup.ResumeLayout(false);
            this.downloadGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
