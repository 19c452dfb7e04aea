namespace CaldaVan.DesktopClient
{
    partial class AccessRightsForm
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
            this.availableTree = new System.Windows.Forms.TreeView();
            this.addAccess = new System.Windows.Forms.Button();
            this.removeAccess = new System.Windows.Forms.Button();
            this.removeAllAccess = new System.Windows.Forms.Button();
            this.addAllAccess = new System.Windows.Forms.Button();
            this.availableLabel = new System.Windows.Forms.Label();
            this.assignedLabel = new System.Windows.Forms.Label();
            this.assignedTree = new System.Windows.Forms.TreeView();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.updatePanels = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // availableTree
            // 
            this.availableTree.Location = new System.Drawing.Point(5, 30);
            this.availableTree.Name = "availableTree";
            this.availableTree.Size = new System.Drawing.Size(220, 395);
            this.availableTree.TabIndex = 0;
            this.availableTree.DoubleClick += new System.EventHandler(this.OnAddAccess);
            // 
            // addAccess
            // 
            this.addAccess.Location = new System.Drawing.Point(230, 185);
            this.addAccess.Name = "addAccess";
            this.addAccess.Size = new System.Drawing.Size(40, 23);
            this.addAccess.TabIndex = 1;
            this.addAccess.Text = "-->";
            this.addAccess.UseVisualStyleBackColor = true;
            this.addAccess.Click += new System.EventHandler(this.OnAddAccess);
            // 
            // removeAccess
            // 
            this.removeAccess.Location = new System.Drawing.Point(230, 210);
            this.removeAccess.Name = "removeAccess";
            this.removeAccess.Size = new System.Drawing.Size(40, 23);
            this.removeAccess.TabIndex = 2;
            this.removeAccess.Text = "<--";
            this.removeAccess.UseVisualStyleBackColor = true;
            this.removeAccess.Click += new System.EventHandler(this.OnRemoveAccess);
            // 
            // removeAllAccess
            // 
            this.removeAllAccess.Location = new System.Drawing.Point(230, 285);
            this.removeAllAccess.Name = "removeAllAccess";
            this.removeAllAccess.Size = new System.Drawing.Size(40, 23);
            this.removeAllAccess.TabIndex = 4;
            this.removeAllAccess.Text = "<--All";
            this.removeAllAccess.UseVisualStyleBackColor = true;
            this.removeAllAccess.Click += new System.EventHandler(this.OnRemoveAllAccess);
            // 
            // addAllAccess
            // 
            this.addAllAccess.Location = new System.Drawing.Point(230, 260);
            this.addAllAccess.Name = "addAllAccess";
            this.addAllAccess.Size = new System.Drawing.Size(40, 23);
            this.addAllAccess.TabIndex = 3;
            this.addAllAccess.Text = "All-->";
            this.addAllAccess.UseVisualStyleBackColor = true;
            this.addAllAccess.Click += new System.EventHandler(this.OnAddAllAccess);
            // 
            // availableLabel
            // 
            this.availableLabel.AutoSize = true;
            this.availableLabel.Location = new System.Drawing.Point(5, 10);
            this.availableLabel.Name = "availableLabel";
            this.availableLabel.Size = new System.Drawing.Size(112, 13);
            this.availableLabel.TabIndex = 5;
            this.availableLabel.Text = "Available Access Sets";
            // 
            // assignedLabel
            // 
            this.assignedLabel.AutoSize = true;
            this.assignedLabel.Location = new System.Drawing.Point(275, 10);
            this.assignedLabel.Name = "assignedLabel";
            this.assignedLabel.Size = new System.Drawing.Size(112, 13);
            this.assignedLabel.TabIndex = 6;
            this.assignedLabel.Text = "Assigned Access Sets";
            // 
            // assignedTree
            // 
            this.assignedTree.Location = new System.Drawing.Point(275, 30);
            this.assignedTree.Name = "assignedTree";
            this.assignedTree.Size = new System.Drawing.Size(220, 395);
            this.assignedTree.TabIndex = 7;
            this.assignedTree.DoubleClick += new System.EventHandler(this.OnRemoveAccess);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(170, 431);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(70, 23);
            this.okButton.TabIndex = 8;
            this.okButton.Text = "Assign";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOK);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(260, 431);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(70, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // updatePanels
            // 
            this.updatePanels.AutoSize = true;
            this.updatePanels.Location = new System.Drawing.Point(421, 435);
            this.updatePanels.Name = "updatePanels";
            this.updatePanels.Size = new System.Drawing.Size(74, 17);
            this.updatePanels.TabIndex = 10;
            this.updatePanels.Text = "Download";
            this.updatePanels.UseVisualStyleBackColor = true;
            // 
            // AccessRightsForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(500, 460);
            this.ControlBox = false;
            this.Controls.Add(this.updatePanels);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.assignedTree);
            this.Controls.Add(this.assignedLabel);
            this.Controls.Add(this.availableLabel);
            this.Controls.Add(this.removeAllAccess);
            this.Controls.Add(this.addAllAccess);
            this.Controls.Add(this.removeAccess);
            this.Controls.Add(this.addAccess);
            this.Controls.Add(this.availableTree);
            this.Name = "AccessRightsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Assign Access Rights";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView availableTree;
        private System.Windows.Forms.Button addAccess;
        private System.Windows.Forms.Button removeAccess;
        private System.Windows.Forms.Button removeAllAccess;
        private System.Windows.Forms.Button addAllAccess;
        private System.Windows.Forms.Label availableLabel;
        private System.Windows.Forms.Label assignedLabel;
        private System.Windows.Forms.TreeView assignedTree;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        public System.Windows.Forms.CheckBox updatePanels;
    }
}
