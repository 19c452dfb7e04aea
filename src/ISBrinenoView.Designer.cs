using System;
using System.Windows.Forms;
using CaldaVan.DesktopClient;

namespace CaldaVan.DesktopClient
{
    partial class ISBrinenoView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Timer flashTimer;
        private FlowLayoutPanel buttonPanel;
        private Panel mapPanel;
        private FlowLayoutPanel tagPanel;
        private FlowLayoutPanel alarmPanel;
        private FlowLayoutPanel tagDetailsPanel;
        private DataGridView tagGrid;
        private DataGridViewTextBoxColumn tagNumberColumn;
        private DataGridViewTextBoxColumn tagNameColumn;
        private DataGridViewTextBoxColumn tagRoomColumn;
        private DataGridViewTextBoxColumn tagPhotoColumn;
        private Label tagHolderNameLabel;
        private PictureBox tagHolderPictureBox;
        internal AlarmQueueControl AlarmQueue;
        private Button openAreaButton;
        private Button closeAreaButton;
        private Button tagEditButton;
        private Button reportsButton;
        private Button quickTransferButton;
        private Button alarmNotesButton;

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
            this.components = new System.ComponentModel.Container();
            this.flashTimer = new System.Windows.Forms.Timer(this.components);
            this.openAreaButton = new System.Windows.Forms.Button();
            this.closeAreaButton = new System.Windows.Forms.Button();
            this.tagEditButton = new System.Windows.Forms.Button();
            this.reportsButton = new System.Windows.Forms.Button();
            this.quickTransferButton = new System.Windows.Forms.Button();
            this.alarmNotesButton = new System.Windows.Forms.Button();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.mapPanel = new System.Windows.Forms.Panel();
            this.tagPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tagGrid = new System.Windows.Forms.DataGridView();
            this.tagNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tagNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tagRoomColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tagPhotoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tagDetailsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tagHolderNameLabel = new System.Windows.Forms.Label();
            this.tagHolderPictureBox = new System.Windows.Forms.PictureBox();
            this.alarmPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.AlarmQueue = new CaldaVan.DesktopClient.AlarmQueueControl();
            this.buttonPanel.SuspendLayout();
            this.tagPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tagGrid)).BeginInit();
            this.tagDetailsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tagHolderPictureBox)).BeginInit();
            this.alarmPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flashTimer
            // 
            this.flashTimer.Enabled = true;
            this.flashTimer.Tick += new System.EventHandler(this.OnFlashTimer);
            // 
            // openAreaButton
            // 
            this.openAreaButton.BackColor = System.Drawing.SystemColors.Control;
            this.openAreaButton.FlatAppearance.BorderSize = 0;
            this.openAreaButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openAreaButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openAreaButton.Location = new System.Drawing.Point(3, 3);
            this.openAreaButton.Name = "openAreaButton";
            this.openAreaButton.Size = new System.Drawing.Size(65, 65);
            this.openAreaButton.TabIndex = 0;
            this.openAreaButton.UseVisualStyleBackColor = false;
            this.openAreaButton.Visible = false;
            this.openAreaButton.Click += new System.EventHandler(this.OnOpenArea);
            // 
            // closeAreaButton
            // 
            this.closeAreaButton.BackColor = System.Drawing.SystemColors.Control;
            this.closeAreaButton.FlatAppearance.BorderSize = 0;
            this.closeAreaButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeAreaButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeAreaButton.Location = new System.Drawing.Point(74, 3);
            this.closeAreaButton.Name = "closeAreaButton";
            this.closeAreaButton.Size = new System.Drawing.Size(65, 65);
            this.closeAreaButton.TabIndex = 0;
            this.closeAreaButton.UseVisualStyleBackColor = false;
            this.closeAreaButton.Visible = false;
            this.closeAreaButton.Click += new System.EventHandler(this.OnCloseArea);
            // 
            // tagEditButton
            // 
            this.tagEditButton.BackColor = System.Drawing.SystemColors.Control;
            this.tagEditButton.FlatAppearance.BorderSize = 0;
            this.tagEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tagEditButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tagEditButton.Location = new System.Drawing.Point(3, 74);
            this.tagEditButton.Name = "tagEditButton";
            this.tagEditButton.Size = new System.Drawing.Size(65, 65);
            this.tagEditButton.TabIndex = 0;
            this.tagEditButton.UseVisualStyleBackColor = false;
            this.tagEditButton.Click += new System.EventHandler(this.OnTagEdit);
            // 
            // reportsButton
            // 
            this.reportsButton.BackColor = System.Drawing.SystemColors.Control;
            this.reportsButton.FlatAppearance.BorderSize = 0;
            this.reportsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.reportsButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.reportsButton.Location = new System.Drawing.Point(74, 74);
            this.reportsButton.Name = "reportsButton";
            this.reportsButton.Size = new System.Drawing.Size(65, 65);
            this.reportsButton.TabIndex = 0;
            this.reportsButton.UseVisualStyleBackColor = false;
            this.reportsButton.Click += new System.EventHandler(this.OnReports);
            // 
            // quickTransferButton
            // 
            this.quickTransferButton.BackColor = System.Drawing.SystemColors.Control;
            this.quickTransferButton.FlatAppearance.BorderSize = 0;
            this.quickTransferButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.quickTransferButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.quickTransferButton.Location = new System.Drawing.Point(3, 145);
            this.quickTransferButton.Name = "quickTransferButton";
            this.quickTransferButton.Size = new System.Drawing.Size(65, 65);
            this.quickTransferButton.TabIndex = 0;
            this.quickTransferButton.UseVisualStyleBackColor = false;
            this.quickTransferButton.Visible = false;
            this.quickTransferButton.Click += new System.EventHandler(this.OnQuickTransfer);
            // 
            // alarmNotesButton
            // 
            this.alarmNotesButton.BackColor = System.Drawing.SystemColors.Control;
            this.alarmNotesButton.FlatAppearance.BorderSize = 0;
            this.alarmNotesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.alarmNotesButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmNotesButton.Location = new System.Drawing.Point(74, 145);
            this.alarmNotesButton.Name = "alarmNotesButton";
            this.alarmNotesButton.Size = new System.Drawing.Size(65, 65);
            this.alarmNotesButton.TabIndex = 0;
            this.alarmNotesButton.UseVisualStyleBackColor = false;
            this.alarmNotesButton.Visible = false;
            this.alarmNotesButton.Click += new System.EventHandler(this.OnAlarmNotes);
            // 
            // buttonPanel
            // 
            this.buttonPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buttonPanel.Controls.Add(this.openAreaButton);
            this.buttonPanel.Controls.Add(this.closeAreaButton);
            this.buttonPanel.Controls.Add(this.tagEditButton);
            this.buttonPanel.Controls.Add(this.reportsButton);
            this.buttonPanel.Controls.Add(this.quickTransferButton);
            this.buttonPanel.Controls.Add(this.alarmNotesButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(200, 75);
            this.buttonPanel.TabIndex = 0;
            // 
            // mapPanel
            // 
            this.mapPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mapPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapPanel.Location = new System.Drawing.Point(0, 75);
            this.mapPanel.Name = "mapPanel";
            this.mapPanel.Size = new System.Drawing.Size(-200, -125);
            this.mapPanel.TabIndex = 0;
            this.mapPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintMap);
            this.mapPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.mapPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.mapPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // tagPanel
            // 
            this.tagPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tagPanel.Controls.Add(this.tagGrid);
            this.tagPanel.Controls.Add(this.tagDetailsPanel);
            this.tagPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.tagPanel.Location = new System.Drawing.Point(-200, 75);
            this.tagPanel.Name = "tagPanel";
            this.tagPanel.Size = new System.Drawing.Size(400, -125);
            this.tagPanel.TabIndex = 0;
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
            this.tagNameColumn,
            this.tagRoomColumn,
            this.tagPhotoColumn});
            this.tagGrid.Location = new System.Drawing.Point(6, 3);
            this.tagGrid.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.tagGrid.Name = "tagGrid";
            this.tagGrid.RowHeadersVisible = false;
            this.tagGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tagGrid.Size = new System.Drawing.Size(385, 250);
            this.tagGrid.TabIndex = 0;
            // 
            // tagNumberColumn
            // 
            this.tagNumberColumn.HeaderText = "Tag";
            this.tagNumberColumn.Name = "tagNumberColumn";
            this.tagNumberColumn.ReadOnly = true;
            this.tagNumberColumn.Width = 50;
            // 
            // tagNameColumn
            // 
            this.tagNameColumn.HeaderText = "Name";
            this.tagNameColumn.Name = "tagNameColumn";
            this.tagNameColumn.ReadOnly = true;
            this.tagNameColumn.Width = 200;
            // 
            // tagRoomColumn
            // 
            this.tagRoomColumn.HeaderText = "Room";
            this.tagRoomColumn.Name = "tagRoomColumn";
            this.tagRoomColumn.ReadOnly = true;
            this.tagRoomColumn.Width = 130;
            // 
            // tagPhotoColumn
            // 
            this.tagPhotoColumn.HeaderText = "Photo";
            this.tagPhotoColumn.Name = "tagPhotoColumn";
            this.tagPhotoColumn.Visible = false;
            // 
            // tagDetailsPanel
            // 
            this.tagDetailsPanel.Controls.Add(this.tagHolderNameLabel);
            this.tagDetailsPanel.Controls.Add(this.tagHolderPictureBox);
            this.tagDetailsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tagDetailsPanel.Location = new System.Drawing.Point(3, 259);
            this.tagDetailsPanel.Name = "tagDetailsPanel";
            this.tagDetailsPanel.Size = new System.Drawing.Size(400, 440);
            this.tagDetailsPanel.TabIndex = 0;
            // 
            // tagHolderNameLabel
            // 
            this.tagHolderNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tagHolderNameLabel.Location = new System.Drawing.Point(3, 0);
            this.tagHolderNameLabel.Name = "tagHolderNameLabel";
            this.tagHolderNameLabel.Size = new System.Drawing.Size(385, 23);
            this.tagHolderNameLabel.TabIndex = 0;
            this.tagHolderNameLabel.Text = "Photo ID";
            this.tagHolderNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tagHolderPictureBox
            // 
            this.tagHolderPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tagHolderPictureBox.Location = new System.Drawing.Point(3, 26);
            this.tagHolderPictureBox.Name = "tagHolderPictureBox";
            this.tagHolderPictureBox.Size = new System.Drawing.Size(385, 400);
            this.tagHolderPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.tagHolderPictureBox.TabIndex = 0;
            this.tagHolderPictureBox.TabStop = false;
            // 
            // alarmPanel
            // 
            this.alarmPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.alarmPanel.BackColor = System.Drawing.SystemColors.Control;
            this.alarmPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.alarmPanel.Controls.Add(this.AlarmQueue);
            this.alarmPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.alarmPanel.Location = new System.Drawing.Point(0, -50);
            this.alarmPanel.Margin = new System.Windows.Forms.Padding(0);
            this.alarmPanel.Name = "alarmPanel";
            this.alarmPanel.Size = new System.Drawing.Size(200, 150);
            this.alarmPanel.TabIndex = 0;
            this.alarmPanel.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // AlarmQueue
            // 
            this.AlarmQueue.AckRequiredAlarmInQueue = null;
            this.AlarmQueue.AlarmList = null;
            this.AlarmQueue.GreenSpeaker = null;
            this.AlarmQueue.HigherPriorityAlarmInQueue = null;
            this.AlarmQueue.IMLayout = null;
            this.AlarmQueue.Location = new System.Drawing.Point(0, 0);
            this.AlarmQueue.Margin = new System.Windows.Forms.Padding(0);
            this.AlarmQueue.Name = "AlarmQueue";
            this.AlarmQueue.RedSpeaker = null;
            this.AlarmQueue.SelectedID = ((uint)(0u));
            this.AlarmQueue.Session = null;
            this.AlarmQueue.Size = new System.Drawing.Size(284, 0);
            this.AlarmQueue.SuppressSelection = false;
            this.AlarmQueue.TabIndex = 0;
            this.AlarmQueue.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // ISBrinenoView
            // 
            this.Controls.Add(this.mapPanel);
            this.Controls.Add(this.tagPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.alarmPanel);
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.buttonPanel.ResumeLayout(false);
            this.tagPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tagGrid)).EndInit();
            this.tagDetailsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tagHolderPictureBox)).EndInit();
            this.alarmPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
