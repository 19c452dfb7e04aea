namespace CaldaVan.DesktopClient
{
    partial class HolidaysAndTimeZonesTab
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
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.holidaysGroup = new System.Windows.Forms.GroupBox();
            this.holidaysPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.holidaysTree = new System.Windows.Forms.TreeView();
            this.holidayButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.downloadHolidaysButton = new System.Windows.Forms.Button();
            this.addHolidayButton = new System.Windows.Forms.Button();
            this.typeCombo = new System.Windows.Forms.ComboBox();
            this.editHolidayButton = new System.Windows.Forms.Button();
            this.deleteHolidayButton = new System.Windows.Forms.Button();
            this.timeZonesGroup = new System.Windows.Forms.GroupBox();
            this.timeZonesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.timeZonesTree = new System.Windows.Forms.TreeView();
            this.timeZonesButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.downloadTimeZonesButton = new System.Windows.Forms.Button();
            this.addTimeZoneButton = new System.Windows.Forms.Button();
            this.editTimeZoneButton = new System.Windows.Forms.Button();
            this.deleteTimeZoneButton = new System.Windows.Forms.Button();
            this.flowLayoutPanel.SuspendLayout();
            this.holidaysGroup.SuspendLayout();
            this.holidaysPanel.SuspendLayout();
            this.holidayButtonPanel.SuspendLayout();
            this.timeZonesGroup.SuspendLayout();
            this.timeZonesPanel.SuspendLayout();
            this.timeZonesButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Controls.Add(this.holidaysGroup);
            this.flowLayoutPanel.Controls.Add(this.timeZonesGroup);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(200, 100);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // holidaysGroup
            // 
            this.holidaysGroup.Controls.Add(this.holidaysPanel);
            this.holidaysGroup.Location = new System.Drawing.Point(3, 3);
            this.holidaysGroup.Name = "holidaysGroup";
            this.holidaysGroup.Size = new System.Drawing.Size(500, 400);
            this.holidaysGroup.TabIndex = 0;
            this.holidaysGroup.TabStop = false;
            this.holidaysGroup.Text = "Holidays";
            // 
            // holidaysPanel
            // 
            this.holidaysPanel.Controls.Add(this.holidaysTree);
            this.holidaysPanel.Controls.Add(this.holidayButtonPanel);
            this.holidaysPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.holidaysPanel.Location = new System.Drawing.Point(3, 16);
            this.holidaysPanel.Margin = new System.Windows.Forms.Padding(0);
            this.holidaysPanel.Name = "holidaysPanel";
            this.holidaysPanel.Size = new System.Drawing.Size(494, 381);
            this.holidaysPanel.TabIndex = 0;
            // 
            // holidaysTree
            // 
            this.holidaysTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.holidaysTree.HideSelection = false;
            this.holidaysTree.LineColor = System.Drawing.Color.Empty;
            this.holidaysTree.Location = new System.Drawing.Point(3, 3);
            this.holidaysTree.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.holidaysTree.Name = "holidaysTree";
            this.holidaysTree.ShowRootLines = false;
            this.holidaysTree.Size = new System.Drawing.Size(485, 342);
            this.holidaysTree.TabIndex = 0;
            this.holidaysTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnHolidaySelectionChanged);
            // 
            // holidayButtonPanel
            // 
            this.holidayButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.holidayButtonPanel.Controls.Add(this.downloadHolidaysButton);
            this.holidayButtonPanel.Controls.Add(this.addHolidayButton);
            this.holidayButtonPanel.Controls.Add(this.typeCombo);
            this.holidayButtonPanel.Controls.Add(this.editHolidayButton);
            this.holidayButtonPanel.Controls.Add(this.deleteHolidayButton);
            this.holidayButtonPanel.Location = new System.Drawing.Point(3, 345);
            this.holidayButtonPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.holidayButtonPanel.Name = "holidayButtonPanel";
            this.holidayButtonPanel.Size = new System.Drawing.Size(487, 25);
            this.holidayButtonPanel.TabIndex = 1;
            // 
            // downloadHolidaysButton
            // 
            this.downloadHolidaysButton.Location = new System.Drawing.Point(0, 3);
            this.downloadHolidaysButton.Margin = new System.Windows.Forms.Padding(0, 3, 169, 3);
            this.downloadHolidaysButton.Name = "downloadHolidaysButton";
            this.downloadHolidaysButton.Size = new System.Drawing.Size(75, 23);
            this.downloadHolidaysButton.TabIndex = 0;
            this.downloadHolidaysButton.Text = "Download";
            this.downloadHolidaysButton.Click += new System.EventHandler(this.OnDownloadHolidays);
            // 
            // addHolidayButton
            // 
            this.addHolidayButton.Location = new System.Drawing.Point(247, 3);
            this.addHolidayButton.Name = "addHolidayButton";
            this.addHolidayButton.Size = new System.Drawing.Size(75, 23);
            this.addHolidayButton.TabIndex = 1;
            this.addHolidayButton.Text = "Add";
            this.addHolidayButton.Click += new System.EventHandler(this.OnAddHoliday);
            // 
            // typeCombo
            // 
            this.typeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeCombo.Items.AddRange(new object[] {
            "Group",
            "Holiday"});
            this.typeCombo.Location = new System.Drawing.Point(325, 4);
            this.typeCombo.Margin = new System.Windows.Forms.Padding(0, 4, 3, 2);
            this.typeCombo.Name = "typeCombo";
            this.typeCombo.Size = new System.Drawing.Size(65, 21);
            this.typeCombo.TabIndex = 2;
            // 
            // editHolidayButton
            // 
            this.editHolidayButton.Location = new System.Drawing.Point(396, 3);
            this.editHolidayButton.Name = "editHolidayButton";
            this.editHolidayButton.Size = new System.Drawing.Size(75, 23);
            this.editHolidayButton.TabIndex = 3;
            this.editHolidayButton.Text = "Edit";
            this.editHolidayButton.Click += new System.EventHandler(this.OnEditHoliday);
            // 
            // deleteHolidayButton
            // 
            this.deleteHolidayButton.Location = new System.Drawing.Point(3, 32);
            this.deleteHolidayButton.Name = "deleteHolidayButton";
            this.deleteHolidayButton.Size = new System.Drawing.Size(75, 23);
            this.deleteHolidayButton.TabIndex = 4;
            this.deleteHolidayButton.Text = "Delete";
            this.deleteHolidayButton.Click += new System.EventHandler(this.OnDeleteHoliday);
            // 
            // timeZonesGroup
            // 
            this.timeZonesGroup.Controls.Add(this.timeZonesPanel);
            this.timeZonesGroup.Location = new System.Drawing.Point(3, 409);
            this.timeZonesGroup.Name = "timeZonesGroup";
            this.timeZonesGroup.Size = new System.Drawing.Size(500, 400);
            this.timeZonesGroup.TabIndex = 1;
            this.timeZonesGroup.TabStop = false;
            this.timeZonesGroup.Text = "Time Zones";
            // 
            // timeZonesPanel
            // 
            this.timeZonesPanel.Controls.Add(this.timeZonesTree);
            this.timeZonesPanel.Controls.Add(this.timeZonesButtonPanel);
            this.timeZonesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeZonesPanel.Location = new System.Drawing.Point(3, 16);
            this.timeZonesPanel.Margin = new System.Windows.Forms.Padding(0);
            this.timeZonesPanel.Name = "timeZonesPanel";
            this.timeZonesPanel.Size = new System.Drawing.Size(494, 381);
            this.timeZonesPanel.TabIndex = 0;
            // 
            // timeZonesTree
            // 
            this.timeZonesTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.timeZonesTree.HideSelection = false;
            this.timeZonesTree.LineColor = System.Drawing.Color.Empty;
            this.timeZonesTree.Location = new System.Drawing.Point(3, 3);
            this.timeZonesTree.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.timeZonesTree.Name = "timeZonesTree";
            this.timeZonesTree.Size = new System.Drawing.Size(485, 342);
            this.timeZonesTree.TabIndex = 0;
            this.timeZonesTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTimeZoneSelectionChanged);
            // 
            // timeZonesButtonPanel
            // 
            this.timeZonesButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.timeZonesButtonPanel.Controls.Add(this.downloadTimeZonesButton);
            this.timeZonesButtonPanel.Controls.Add(this.addTimeZoneButton);
            this.timeZonesButtonPanel.Controls.Add(this.editTimeZoneButton);
            this.timeZonesButtonPanel.Controls.Add(this.deleteTimeZoneButton);
            this.timeZonesButtonPanel.Location = new System.Drawing.Point(3, 345);
            this.timeZonesButtonPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.timeZonesButtonPanel.Name = "timeZonesButtonPanel";
            this.timeZonesButtonPanel.Size = new System.Drawing.Size(487, 25);
            this.timeZonesButtonPanel.TabIndex = 1;
            // 
            // downloadTimeZonesButton
            // 
            this.downloadTimeZonesButton.Location = new System.Drawing.Point(0, 3);
            this.downloadTimeZonesButton.Margin = new System.Windows.Forms.Padding(0, 3, 169, 3);
            this.downloadTimeZonesButton.Name = "downloadTimeZonesButton";
            this.downloadTimeZonesButton.Size = new System.Drawing.Size(75, 23);
            this.downloadTimeZonesButton.TabIndex = 0;
            this.downloadTimeZonesButton.Text = "Download";
            this.downloadTimeZonesButton.Click += new System.EventHandler(this.OnDownloadTimeZones);
            // 
            // addTimeZoneButton
            // 
            this.addTimeZoneButton.Location = new System.Drawing.Point(247, 3);
            this.addTimeZoneButton.Name = "addTimeZoneButton";
            this.addTimeZoneButton.Size = new System.Drawing.Size(75, 23);
            this.addTimeZoneButton.TabIndex = 1;
            this.addTimeZoneButton.Text = "Add";
            this.addTimeZoneButton.Click += new System.EventHandler(this.OnAddTimeZone);
            // 
            // editTimeZoneButton
            // 
            this.editTimeZoneButton.Location = new System.Drawing.Point(328, 3);
            this.editTimeZoneButton.Name = "editTimeZoneButton";
            this.editTimeZoneButton.Size = new System.Drawing.Size(75, 23);
            this.editTimeZoneButton.TabIndex = 2;
            this.editTimeZoneButton.Text = "Edit";
            this.editTimeZoneButton.Click += new System.EventHandler(this.OnEditTimeZone);
            // 
            // deleteTimeZoneButton
            // 
            this.deleteTimeZoneButton.Location = new System.Drawing.Point(409, 3);
            this.deleteTimeZoneButton.Name = "deleteTimeZoneButton";
            this.deleteTimeZoneButton.Size = new System.Drawing.Size(75, 23);
            this.deleteTimeZoneButton.TabIndex = 3;
            this.deleteTimeZoneButton.Text = "Delete";
            this.deleteTimeZoneButton.Click += new System.EventHandler(this.OnDeleteTimeZone);
            // 
            // HolidaysAndTimeZonesTab
            // 
            this.Controls.Add(this.flowLayoutPanel);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.ResumeLayout(false);
            this.holidaysGroup.ResumeLayout(false);
            this.holidaysPanel.ResumeLayout(false);
            this.holidayButtonPanel.ResumeLayout(false);
            this.timeZonesGroup.ResumeLayout(false);
            this.timeZonesPanel.ResumeLayout(false);
            this.timeZonesButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.GroupBox holidaysGroup;
        private System.Windows.Forms.FlowLayoutPanel holidaysPanel;
        private System.Windows.Forms.GroupBox timeZonesGroup;
        private System.Windows.Forms.TreeView holidaysTree;
        private System.Windows.Forms.FlowLayoutPanel holidayButtonPanel;
        private System.Windows.Forms.Button deleteHolidayButton;
        private System.Windows.Forms.Button editHolidayButton;
        private System.Windows.Forms.Button addHolidayButton;
        private System.Windows.Forms.Button downloadHolidaysButton;
        private System.Windows.Forms.ComboBox typeCombo;
        private System.Windows.Forms.FlowLayoutPanel timeZonesPanel;
        private System.Windows.Forms.TreeView timeZonesTree;
        private System.Windows.Forms.FlowLayoutPanel timeZonesButtonPanel;
        private System.Windows.Forms.Button deleteTimeZoneButton;
        private System.Windows.Forms.Button editTimeZoneButton;
        private System.Windows.Forms.Button addTimeZoneButton;
        private System.Windows.Forms.Button downloadTimeZonesButton;


    }
}
