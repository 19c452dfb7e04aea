using System;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    partial class AccessSetForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.name = new System.Windows.Forms.TextBox();
            this.userLevelLabel = new System.Windows.Forms.Label();
            this.userLevelCombo = new System.Windows.Forms.ComboBox();
            this.notesLabel = new System.Windows.Forms.Label();
            this.notes = new System.Windows.Forms.TextBox();
            this.availableLabel = new System.Windows.Forms.Label();
            this.availableTree = new System.Windows.Forms.TreeView();
            this.addEntryButton = new System.Windows.Forms.Button();
            this.removeEntryButton = new System.Windows.Forms.Button();
            this.addAllEntriesButton = new System.Windows.Forms.Button();
            this.removeAllEntriesButton = new System.Windows.Forms.Button();
            this.assignedLabel = new System.Windows.Forms.Label();
            this.assignedTree = new System.Windows.Forms.TreeView();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(44, 16);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(38, 13);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";
            // 
            // name
            // 
            this.name.Location = new System.Drawing.Point(88, 13);
            this.name.Name = "name";
            this.name.Size = new System.Drawing.Size(212, 20);
            this.name.TabIndex = 1;
            // 
            // userLevelLabel
            // 
            this.userLevelLabel.AutoSize = true;
            this.userLevelLabel.Location = new System.Drawing.Point(13, 42);
            this.userLevelLabel.Name = "userLevelLabel";
            this.userLevelLabel.Size = new System.Drawing.Size(61, 13);
            this.userLevelLabel.TabIndex = 2;
            this.userLevelLabel.Text = "User Level:";
            // 
            // userLevelCombo
            // 
            this.userLevelCombo.FormattingEnabled = true;
            this.userLevelCombo.Location = new System.Drawing.Point(88, 40);
            this.userLevelCombo.Name = "userLevelCombo";
            this.userLevelCombo.Size = new System.Drawing.Size(212, 21);
            this.userLevelCombo.TabIndex = 3;
            // 
            // notesLabel
            // 
            this.notesLabel.AutoSize = true;
            this.notesLabel.Location = new System.Drawing.Point(36, 69);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new System.Drawing.Size(38, 13);
            this.notesLabel.TabIndex = 4;
            this.notesLabel.Text = "Notes:";
            // 
            // notes
            // 
            this.notes.Location = new System.Drawing.Point(88, 67);
            this.notes.Multiline = true;
            this.notes.Name = "notes";
            this.notes.Size = new System.Drawing.Size(212, 114);
            this.notes.TabIndex = 5;
            // 
            // availableLabel
            // 
            this.availableLabel.AutoSize = true;
            this.availableLabel.Location = new System.Drawing.Point(8, 191);
            this.availableLabel.Name = "availableLabel";
            this.availableLabel.Size = new System.Drawing.Size(123, 13);
            this.availableLabel.TabIndex = 6;
            this.availableLabel.Text = "Available Access Entries";
            // 
            // availableTree
            // 
            this.availableTree.Location = new System.Drawing.Point(9, 211);
            this.availableTree.Name = "availableTree";
            this.availableTree.Size = new System.Drawing.Size(250, 272);
            this.availableTree.TabIndex = 7;
            this.availableTree.DoubleClick += new System.EventHandler(this.OnAddEntry);
            // 
            // addEntryButton
            // 
            this.addEntryButton.Location = new System.Drawing.Point(265, 284);
            this.addEntryButton.Name = "addEntryButton";
            this.addEntryButton.Size = new System.Drawing.Size(44, 23);
            this.addEntryButton.TabIndex = 8;
            this.addEntryButton.Text = "-->";
            this.addEntryButton.UseVisualStyleBackColor = true;
            this.addEntryButton.Click += new System.EventHandler(this.OnAddEntry);
            // 
            // removeEntryButton
            // 
            this.removeEntryButton.Location = new System.Drawing.Point(265, 313);
            this.removeEntryButton.Name = "removeEntryButton";
            this.removeEntryButton.Size = new System.Drawing.Size(44, 23);
            this.removeEntryButton.TabIndex = 9;
            this.removeEntryButton.Text = "<--";
            this.removeEntryButton.UseVisualStyleBackColor = true;
            this.removeEntryButton.Click += new System.EventHandler(this.OnRemoveEntry);
            // 
            // addAllEntriesButton
            // 
            this.addAllEntriesButton.Location = new System.Drawing.Point(265, 364);
            this.addAllEntriesButton.Name = "addAllEntriesButton";
            this.addAllEntriesButton.Size = new System.Drawing.Size(44, 23);
            this.addAllEntriesButton.TabIndex = 10;
            this.addAllEntriesButton.Text = "All ->";
            this.addAllEntriesButton.UseVisualStyleBackColor = true;
            this.addAllEntriesButton.Click += new System.EventHandler(this.OnAddAllEntries);
            // 
            // removeAllEntriesButton
            // 
            this.removeAllEntriesButton.Location = new System.Drawing.Point(265, 393);
            this.removeAllEntriesButton.Name = "removeAllEntriesButton";
            this.removeAllEntriesButton.Size = new System.Drawing.Size(44, 23);
            this.removeAllEntriesButton.TabIndex = 11;
            this.removeAllEntriesButton.Text = "<- All";
            this.removeAllEntriesButton.UseVisualStyleBackColor = true;
            this.removeAllEntriesButton.Click += new System.EventHandler(this.OnRemoveAllEntries);
            // 
            // assignedLabel
            // 
            this.assignedLabel.AutoSize = true;
            this.assignedLabel.Location = new System.Drawing.Point(312, 191);
            this.assignedLabel.Name = "assignedLabel";
            this.assignedLabel.Size = new System.Drawing.Size(123, 13);
            this.assignedLabel.TabIndex = 12;
            this.assignedLabel.Text = "Assigned Access Entries";
            // 
            // assignedTree
            // 
            this.assignedTree.Location = new System.Drawing.Point(315, 211);
            this.assignedTree.Name = "assignedTree";
            this.assignedTree.Size = new System.Drawing.Size(250, 272);
            this.assignedTree.TabIndex = 13;
            this.assignedTree.DoubleClick += new System.EventHandler(this.OnRemoveEntry);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(409, 489);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 14;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOK);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(490, 489);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 15;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnCancel);
            // 
            // AccessSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 519);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.assignedTree);
            this.Controls.Add(this.assignedLabel);
            this.Controls.Add(this.removeAllEntriesButton);
            this.Controls.Add(this.addAllEntriesButton);
            this.Controls.Add(this.removeEntryButton);
            this.Controls.Add(this.addEntryButton);
            this.Controls.Add(this.availableTree);
            this.Controls.Add(this.availableLabel);
            this.Controls.Add(this.notes);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.userLevelCombo);
            this.Controls.Add(this.userLevelLabel);
            this.Controls.Add(this.name);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccessSetForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Access Set Data";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label nameLabel;
        private TextBox name;
        private Label userLevelLabel;
        private ComboBox userLevelCombo;
        private Label notesLabel;
        private TextBox notes;
        private Label availableLabel;
        private TreeView availableTree;
        private Button addEntryButton;
        private Button removeEntryButton;
        private Button addAllEntriesButton;
        private Button removeAllEntriesButton;
        private Label assignedLabel;
        private TreeView assignedTree;
        private Button okButton;
        private Button cancelButton;
    }
}
