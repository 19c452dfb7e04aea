/*
 * Shows a Card Groups tab with an available list and an assigned list side by side and four arrow
 * buttons between them. No click handlers are attached to the buttons, nothing fills either list,
 * and the ITokenManagementPage members have empty bodies, so selecting a token or passing rows
 * leaves the page unchanged; only EnableControls and disposal do any work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public class TokenCardGroupsPage : TabPage, ITokenManagementPage
    {
        // Declares
        public SessionInfo Session { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        public ISDatabase Database { get; set; }

        // Declare Variables
        public Guid PersonnelID { get; set; }
        public Guid TokenID { get; set; }

        private IContainer components;

        /// <summary>
        /// Reads Session.Project.MainDatabase once, so session must be non-null with a project
        /// loaded.
        /// </summary>
        public TokenCardGroupsPage(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
            : base("Card Groups")
        {
            InitializeComponent();
            Session = session;
            OutputDebugHandler = outputDebugHandler;
            Database = Session.Project.MainDatabase;
        }

        /// <summary>
        /// Same recursion as the access page: each control below the page is enabled or disabled,
        /// the page itself is not, and the flags are only passed down.
        /// </summary>
        public void EnableControls(bool enabled, bool addingTokens = false, bool bulkModifying = false, Control control = null)
        {
            Control.ControlCollection controls = Controls;
            if (control != null)
            {
                control.Enabled = enabled;
                controls = control.Controls;
            }

            foreach (Control subControl in controls)
                EnableControls(enabled, addingTokens, bulkModifying, subControl);
        }

        /// <summary>
        /// The body is empty, so PersonnelID and TokenID keep their default values.
        /// </summary>
        public void OnTokenSelection(Guid personnelID, Guid tokenID)
        {
        }

        public void GetDatabaseColumns(string tableName, List<string> columns) { }

        public void SetControlValues(string tableName, List<ColumnInfo> columns, List<object> row) { }

        public void GetControlValues(string tableName, List<ColumnInfo> columns, List<object> row, bool searching = false) { }

        public void GetDefaultValues(string tableName, List<ColumnInfo> columns, List<object> row) { }

        public void OnNodeAdded(uint objectID) { }

        public void OnNodeDeleting(uint objectID) { }

        public void OnNodeDeleted(uint objectID) { }

        public void OnNodeChanged(uint objectID) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private Label availableLabel;
        private ListBox AvailableList;
        private Button addCardGroup;
        private Button removeCardGroup;
        private Button addAllCardGroups;
        private Button removeAllCardGroups;
        private Label assignedLabel;
        private ListBox AssignedList;

        /// <summary>
        /// Builds and places the controls only; no event is wired to any button or list.
        /// </summary>
        private void InitializeComponent()
        {
            availableLabel = new Label();
            AvailableList = new ListBox();
            addCardGroup = new Button();
            removeCardGroup = new Button();
            addAllCardGroups = new Button();
            removeAllCardGroups = new Button();
            assignedLabel = new Label();
            AssignedList = new ListBox();
            SuspendLayout();

            availableLabel.AutoSize = true;
            availableLabel.Location = new System.Drawing.Point(5, 10);
            availableLabel.Name = "availableLabel";
            availableLabel.Size = new System.Drawing.Size(220, 13);
            availableLabel.TabIndex = 0;
            availableLabel.Text = "Available Card Groups";

            AvailableList.FormattingEnabled = true;
            AvailableList.Location = new System.Drawing.Point(5, 30);
            AvailableList.Name = "AvailableList";
            AvailableList.Size = new System.Drawing.Size(220, 440);
            AvailableList.TabIndex = 0;

            addCardGroup.Location = new System.Drawing.Point(230, 165);
            addCardGroup.Name = "addCardGroup";
            addCardGroup.Size = new System.Drawing.Size(40, 23);
            addCardGroup.TabIndex = 0;
            addCardGroup.Text = "-->";
            addCardGroup.UseVisualStyleBackColor = true;

            removeCardGroup.Location = new System.Drawing.Point(230, 190);
            removeCardGroup.Name = "removeCardGroup";
            removeCardGroup.Size = new System.Drawing.Size(40, 23);
            removeCardGroup.TabIndex = 0;
            removeCardGroup.Text = "<--";
            removeCardGroup.UseVisualStyleBackColor = true;

            addAllCardGroups.Location = new System.Drawing.Point(230, 240);
            addAllCardGroups.Name = "addAllCardGroups";
            addAllCardGroups.Size = new System.Drawing.Size(40, 23);
            addAllCardGroups.TabIndex = 0;
            addAllCardGroups.Text = "All->";
            addAllCardGroups.UseVisualStyleBackColor = true;

            removeAllCardGroups.Location = new System.Drawing.Point(230, 265);
            removeAllCardGroups.Name = "removeAllCardGroups";
            removeAllCardGroups.Size = new System.Drawing.Size(40, 23);
            removeAllCardGroups.TabIndex = 0;
            removeAllCardGroups.Text = "<-All";
            removeAllCardGroups.UseVisualStyleBackColor = true;

            assignedLabel.AutoSize = true;
            assignedLabel.Location = new System.Drawing.Point(275, 10);
            assignedLabel.Name = "assignedLabel";
            assignedLabel.Size = new System.Drawing.Size(220, 13);
            assignedLabel.TabIndex = 0;
            assignedLabel.Text = "Assigned Card Groups";

            AssignedList.FormattingEnabled = true;
            AssignedList.Location = new System.Drawing.Point(275, 30);
            AssignedList.Name = "AssignedList";
            AssignedList.Size = new System.Drawing.Size(220, 440);
            AssignedList.TabIndex = 0;

            Controls.Add(availableLabel);
            Controls.Add(AvailableList);
            Controls.Add(addCardGroup);
            Controls.Add(removeCardGroup);
            Controls.Add(addAllCardGroups);
            Controls.Add(removeAllCardGroups);
            Controls.Add(assignedLabel);
            Controls.Add(AssignedList);
            ResumeLayout(false);
        }
        #endregion
    }
}
