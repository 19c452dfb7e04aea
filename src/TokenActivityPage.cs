/*
 * Shows a token's card reads in a grid that is filled from two sources. OnRefresh clears the grid,
 * rebuilds it from a table of rows, then sorts it newest first. OnActivity takes live read
 * messages and queues each matching one onto the UI thread with BeginInvoke. OnTokenSelection
 * records the selected token, which both paths use to drop rows and messages for other tokens, and
 * it sends a history load request. Other interface members do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public class TokenActivityPage : TabPage, ITokenManagementPage
    {
        /// <summary>
        /// Delegate types match AddActivity and OnRefresh, so either can be passed to
        /// Control.BeginInvoke.
        /// </summary>
        public delegate void AddActivityDelegate(Guid tokenID, DateTime time, string reader, string status);
        public delegate void OnRefreshDelegate(string table, List<ColumnInfo> columns, List<List<object>> rows);

        private System.ComponentModel.IContainer components = null;

        private Label label;
        private DataGridView CardActivityGrid;
        private DataGridViewTextBoxColumn ReaderColumn;
        private DataGridViewTextBoxColumn StatusColumn;
        private DataGridViewTextBoxColumn TimeColumn;

        public SessionInfo Session { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        public ISDatabase Database { get; set; }

        public Guid PersonnelID { get; set; }
        public Guid TokenID { get; set; }

        public TokenActivityPage(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
            : base("Activity")
        {
            InitializeComponent();

            Session = session;
            OutputDebugHandler = outputDebugHandler;
            Database = Session.Project.MainDatabase;
        }

        public void EnableControls(bool enabled, bool addingTokens = false, bool bulkModifying = false, Control control = null)
        {
        }

        public void OnTokenSelection(Guid personnelID, Guid tokenID)
        {
            PersonnelID = personnelID;
            TokenID = tokenID;

            // Asks for the token_id, time, status and point_name columns of "history" rows where
            // token_id equals the selected token and event_type_id equals 1. The cast to short
            // matches the boxed value to the Int16 column type.
            Session.DBLoadRequest(Database.ID,
                "history",
                "Activity",
                new List<string>() { "token_id", "time", "status", "point_name" },
                new List<ColumnInfo>() { new ColumnInfo("token_id", FieldType.Guid, 0, true, false, UpdateFlags.None), new ColumnInfo("event_type_id", FieldType.Int16, 0, true, false, UpdateFlags.None) },
                new List<object>() { tokenID, (short) 1 },
                DbOperation.OP_EQUAL,
                0,
                UInt32.MaxValue);
        }

        public void OnRefresh(string table, List<ColumnInfo> columns, List<List<object>> rows)
        {
            // A value of -1 means the column was not found. If any of the four is missing, the
            // grid is still cleared but no row is added.
            int tokenIndex = -1;
            int timeIndex = -1;
            int statusIndex = -1;
            int pointNameIndex = -1;

            for (int index = 0; index < columns.Count; ++index)
            {
                if (columns[index].Name == "token_id")
                {
                    tokenIndex = index;
                }
                else if (columns[index].Name == "time")
                {
                    timeIndex = index;
                }
                else if (columns[index].Name == "status")
                {
                    statusIndex = index;
                }
                else if (columns[index].Name == "point_name")
                {
                    pointNameIndex = index;
                }
            }

            CardActivityGrid.Rows.Clear();

            foreach (var row in rows)
            {
                // Rows for other tokens are skipped. Each cell must hold the type it is cast to,
                // and a null token cell throws when it is unboxed.
                if (tokenIndex != -1 && timeIndex != -1 && statusIndex != -1 && pointNameIndex != -1 && TokenID == (Guid)row[tokenIndex])
                {
                    // point_name fills the reader argument and status fills the status argument.
                    AddActivity((Guid) row[tokenIndex], (DateTime) row[timeIndex], (string) row[pointNameIndex], (string) row[statusIndex]);
                }
            }

            // The time cells hold DateTime values, so the sort compares times and puts the newest
            // read first.
            CardActivityGrid.Sort(TimeColumn, System.ComponentModel.ListSortDirection.Descending);
        }

        /// <summary>
        /// The cell order follows the column order set in InitializeComponent, where index 0 is
        /// Reader, 1 is Status and 2 is Time. The values handed to CreateCells are replaced at
        /// once. Tag keeps the token ID with the row.
        /// </summary>
        public void AddActivity(Guid tokenID, DateTime time, string reader, string status)
        {
            DataGridViewRow row = CardActivityGrid.RowTemplate.Clone() as DataGridViewRow;
            row.CreateCells(CardActivityGrid, new object[] { "Time", "Reader", "Status" });

            row.Cells[0].Value = reader;
            row.Cells[1].Value = status;
            row.Cells[2].Value = time;
            row.Tag = tokenID;

            CardActivityGrid.Rows.Add(row);
        }

        public void GetDatabaseColumns(string tableName, List<string> columns)
        {
        }

        public void SetControlValues(string tableName, List<ColumnInfo> columns, List<object> row)
        {
        }

        public void GetControlValues(string tableName, List<ColumnInfo> columns, List<object> row, bool searching = false)
        {
        }

        public void GetDefaultValues(string tableName, List<ColumnInfo> columns, List<object> row)
        {
        }

        public void OnNodeAdded(uint objectID)
        {
        }

        public void OnNodeDeleting(uint objectID)
        {
        }

        public void OnNodeDeleted(uint objectID)
        {
        }

        public void OnNodeChanged(uint objectID)
        {
        }

        /// <summary>
        /// Expects a CardReadMessage and ignores reads for other tokens. The reader name is looked
        /// up by ReaderID, with "&lt;unknown&gt;" used when no node matches. BeginInvoke queues
        /// AddActivity on the thread that owns the page's handle and returns without waiting, so
        /// the handle must already exist.
        /// </summary>
        public void OnActivity(object sender, MessageArgs args)
        {
            CardReadMessage message = (args.Message as CardReadMessage);
            if (message.TokenID == TokenID)
            {
                ISObject node = Session.Project.FindNodeByID(message.ReaderID);
                string name = "<unknown>";
                if (node != null)
                {
                    name = node.Name;
                }

                BeginInvoke(new AddActivityDelegate(AddActivity), new object[] { message.TokenID, message.Time, name, message.StatusText });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The columns are added as Reader, Status, Time, which fixes the cell indexes AddActivity
        /// writes.
        /// </summary>
        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.CardActivityGrid = new System.Windows.Forms.DataGridView();
            this.ReaderColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.CardActivityGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(5, 10);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(92, 13);
            this.label.TabIndex = 0;
            this.label.Text = "Live Card Activity:";
            // 
            // CardActivityGrid
            // 
            this.CardActivityGrid.AllowUserToAddRows = false;
            this.CardActivityGrid.AllowUserToDeleteRows = false;
            this.CardActivityGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CardActivityGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ReaderColumn,
            this.StatusColumn,
            this.TimeColumn});
            this.CardActivityGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.CardActivityGrid.Location = new System.Drawing.Point(5, 30);
            this.CardActivityGrid.MultiSelect = false;
            this.CardActivityGrid.Name = "CardActivityGrid";
            this.CardActivityGrid.RowHeadersVisible = false;
            this.CardActivityGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.CardActivityGrid.ShowEditingIcon = false;
            this.CardActivityGrid.Size = new System.Drawing.Size(490, 440);
            this.CardActivityGrid.TabIndex = 0;
            // 
            // ReaderColumn
            // 
            this.ReaderColumn.HeaderText = "Reader";
            this.ReaderColumn.Name = "ReaderColumn";
            this.ReaderColumn.ReadOnly = true;
            this.ReaderColumn.Width = 185;
            // 
            // StatusColumn
            // 
            this.StatusColumn.HeaderText = "Status";
            this.StatusColumn.Name = "StatusColumn";
            this.StatusColumn.ReadOnly = true;
            this.StatusColumn.Width = 180;
            // 
            // TimeColumn
            // 
            this.TimeColumn.HeaderText = "Time";
            this.TimeColumn.Name = "TimeColumn";
            this.TimeColumn.ReadOnly = true;
            this.TimeColumn.Width = 125;
            // 
            // TokenActivityPage
            // 
            this.Controls.Add(this.label);
            this.Controls.Add(this.CardActivityGrid);
            ((System.ComponentModel.ISupportInitialize)(this.CardActivityGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
