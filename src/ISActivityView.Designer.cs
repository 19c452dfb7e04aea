namespace CaldaVan.DesktopClient
{
  partial class ISActivityView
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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.controlLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.siteLabel = new System.Windows.Forms.Label();
      this.siteCombo = new System.Windows.Forms.ComboBox();
      this.areaLabel = new System.Windows.Forms.Label();
      this.areaCombo = new System.Windows.Forms.ComboBox();
      this.panelLabel = new System.Windows.Forms.Label();
      this.panelCombo = new System.Windows.Forms.ComboBox();
      this.reportsButton = new System.Windows.Forms.Button();
      this.validReads = new System.Windows.Forms.CheckBox();
      this.invalidReads = new System.Windows.Forms.CheckBox();
      this.ioActivity = new System.Windows.Forms.CheckBox();
      this.virtualPanels = new System.Windows.Forms.CheckBox();
      this.addActivityWindowButton = new System.Windows.Forms.Button();
      this.activityLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.controlLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // controlLayoutPanel
      // 
      this.controlLayoutPanel.AutoSize = true;
      this.controlLayoutPanel.Controls.Add(this.siteLabel);
      this.controlLayoutPanel.Controls.Add(this.siteCombo);
      this.controlLayoutPanel.Controls.Add(this.areaLabel);
      this.controlLayoutPanel.Controls.Add(this.areaCombo);
      this.controlLayoutPanel.Controls.Add(this.panelLabel);
      this.controlLayoutPanel.Controls.Add(this.panelCombo);
      this.controlLayoutPanel.Controls.Add(this.reportsButton);
      this.controlLayoutPanel.Controls.Add(this.validReads);
      this.controlLayoutPanel.Controls.Add(this.invalidReads);
      this.controlLayoutPanel.Controls.Add(this.ioActivity);
      this.controlLayoutPanel.Controls.Add(this.virtualPanels);
      this.controlLayoutPanel.Controls.Add(this.addActivityWindowButton);
      this.controlLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.controlLayoutPanel.Name = "controlLayoutPanel";
      this.controlLayoutPanel.Size = new System.Drawing.Size(922, 70);
      this.controlLayoutPanel.TabIndex = 0;
      // 
      // siteLabel
      // 
      this.siteLabel.AutoSize = true;
      this.siteLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.siteLabel.Location = new System.Drawing.Point(3, 8);
      this.siteLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
      this.siteLabel.Name = "siteLabel";
      this.siteLabel.Size = new System.Drawing.Size(39, 16);
      this.siteLabel.TabIndex = 0;
      this.siteLabel.Text = "Site:";
      // 
      // siteCombo
      // 
      this.siteCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.siteCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.siteCombo.FormattingEnabled = true;
      this.siteCombo.Location = new System.Drawing.Point(48, 3);
      this.siteCombo.Name = "siteCombo";
      this.siteCombo.Size = new System.Drawing.Size(210, 24);
      this.siteCombo.TabIndex = 0;
      this.siteCombo.SelectedIndexChanged += new System.EventHandler(this.OnSiteChanged);
      // 
      // areaLabel
      // 
      this.areaLabel.AutoSize = true;
      this.areaLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.areaLabel.Location = new System.Drawing.Point(264, 8);
      this.areaLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
      this.areaLabel.Name = "areaLabel";
      this.areaLabel.Size = new System.Drawing.Size(45, 16);
      this.areaLabel.TabIndex = 0;
      this.areaLabel.Text = "Area:";
      // 
      // areaCombo
      // 
      this.areaCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; 
      this.areaCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.areaCombo.FormattingEnabled = true;
      this.areaCombo.Location = new System.Drawing.Point(315, 3);
      this.areaCombo.Name = "areaCombo";
      this.areaCombo.Size = new System.Drawing.Size(210, 24);
      this.areaCombo.TabIndex = 0;
      this.areaCombo.SelectedIndexChanged += new System.EventHandler(this.OnAreaChanged);
      // 
      // panelLabel
      // 
      this.panelLabel.AutoSize = true;
      this.panelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.panelLabel.Location = new System.Drawing.Point(531, 8);
      this.panelLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
      this.panelLabel.Name = "panelLabel";
      this.panelLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.panelLabel.Size = new System.Drawing.Size(52, 16);
      this.panelLabel.TabIndex = 0;
      this.panelLabel.Text = "Panel:";
      // 
      // panelCombo
      // 
      this.panelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.panelCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.panelCombo.FormattingEnabled = true;
      this.panelCombo.Location = new System.Drawing.Point(589, 3);
      this.panelCombo.Name = "panelCombo";
      this.panelCombo.Size = new System.Drawing.Size(210, 24);
      this.panelCombo.TabIndex = 0;
      // 
      // reportsButton
      // 
      this.controlLayoutPanel.SetFlowBreak(this.reportsButton, true);
      this.reportsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.reportsButton.Location = new System.Drawing.Point(809, 3);
      this.reportsButton.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
      this.reportsButton.Name = "reportsButton";
      this.reportsButton.Size = new System.Drawing.Size(110, 24);
      this.reportsButton.TabIndex = 0;
      this.reportsButton.Text = "Reports View";
      this.reportsButton.UseVisualStyleBackColor = true;
      this.reportsButton.Click += new System.EventHandler(this.OnReports);
      // 
      // validReads
      // 
      this.validReads.AutoSize = true;
      this.validReads.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.validReads.Checked = true;
      this.validReads.CheckState = System.Windows.Forms.CheckState.Checked;
      this.validReads.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.validReads.Location = new System.Drawing.Point(3, 33);
      this.validReads.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
      this.validReads.Name = "validReads";
      this.validReads.Size = new System.Drawing.Size(154, 20);
      this.validReads.TabIndex = 0;
      this.validReads.Text = "Valid Card Reads:";
      this.validReads.UseVisualStyleBackColor = true;
      // 
      // invalidReads
      // 
      this.invalidReads.AutoSize = true;
      this.invalidReads.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.invalidReads.Checked = true;
      this.invalidReads.CheckState = System.Windows.Forms.CheckState.Checked;
      this.invalidReads.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.invalidReads.Location = new System.Drawing.Point(183, 33);
      this.invalidReads.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
      this.invalidReads.Name = "invalidReads";
      this.invalidReads.Size = new System.Drawing.Size(164, 20);
      this.invalidReads.TabIndex = 0;
      this.invalidReads.Text = "Invalid Card Reads:";
      this.invalidReads.UseVisualStyleBackColor = true;
      // 
      // ioActivity
      // 
      this.ioActivity.AutoSize = true;
      this.ioActivity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.ioActivity.Checked = true;
      this.ioActivity.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ioActivity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ioActivity.Location = new System.Drawing.Point(373, 33);
      this.ioActivity.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
      this.ioActivity.Name = "ioActivity";
      this.ioActivity.Size = new System.Drawing.Size(105, 20);
      this.ioActivity.TabIndex = 0;
      this.ioActivity.Text = "I/O Activity:";
      this.ioActivity.UseVisualStyleBackColor = true;
      // 
      // virtualPanels
      // 
      this.virtualPanels.AutoSize = true;
      this.virtualPanels.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.virtualPanels.Checked = true;
      this.virtualPanels.CheckState = System.Windows.Forms.CheckState.Checked;
      this.virtualPanels.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.virtualPanels.Location = new System.Drawing.Point(504, 33);
      this.virtualPanels.Margin = new System.Windows.Forms.Padding(3, 3, 23, 3);
      this.virtualPanels.Name = "virtualPanels";
      this.virtualPanels.Size = new System.Drawing.Size(127, 20);
      this.virtualPanels.TabIndex = 0;
      this.virtualPanels.Text = "Virtual Panels:";
      this.virtualPanels.UseVisualStyleBackColor = true;
      // 
      // addActivityWindowButton
      // 
      this.addActivityWindowButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.addActivityWindowButton.Location = new System.Drawing.Point(744, 33);
      this.addActivityWindowButton.Margin = new System.Windows.Forms.Padding(90, 3, 3, 3);
      this.addActivityWindowButton.Name = "addActivityWindowButton";
      this.addActivityWindowButton.Size = new System.Drawing.Size(175, 23);
      this.addActivityWindowButton.TabIndex = 0;
      this.addActivityWindowButton.Text = "Add Activity Window";
      this.addActivityWindowButton.UseVisualStyleBackColor = true;
      this.addActivityWindowButton.Click += new System.EventHandler(this.OnAddActivityWindow);
      // 
      // activityLayoutPanel
      // 
      this.activityLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.activityLayoutPanel.Name = "activityLayoutPanel";
      this.activityLayoutPanel.Size = new System.Drawing.Size(200, 100);
      this.activityLayoutPanel.TabIndex = 0;
      // 
      // ISActivityView
      // 
      this.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.Controls.Add(this.controlLayoutPanel);
      this.Controls.Add(this.activityLayoutPanel);
      this.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
      this.controlLayoutPanel.ResumeLayout(false);
      this.controlLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
    #endregion

    private System.Windows.Forms.FlowLayoutPanel controlLayoutPanel;
    private System.Windows.Forms.Label siteLabel;
    private System.Windows.Forms.ComboBox siteCombo;
    private System.Windows.Forms.ComboBox areaCombo;
    private System.Windows.Forms.Label areaLabel;
    private System.Windows.Forms.Label panelLabel;
    private System.Windows.Forms.ComboBox panelCombo;
    private System.Windows.Forms.CheckBox validReads;
    private System.Windows.Forms.CheckBox invalidReads;
    private System.Windows.Forms.CheckBox ioActivity;
    private System.Windows.Forms.CheckBox virtualPanels;
    private System.Windows.Forms.Button addActivityWindowButton;
    private System.Windows.Forms.FlowLayoutPanel activityLayoutPanel;
    private System.Windows.Forms.Button reportsButton;
    }
}
