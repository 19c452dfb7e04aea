/*
 * Provides a tab page that joins the token management pages but holds only session context and
 * does nothing else with it. Its one working member turns an enable or disable request into a
 * recursive walk over child controls. Token selection, column gathering, value exchange and
 * tree-node notifications are accepted and ignored, so the page can be called with the others
 * without adding any data.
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
    /// <summary>
    /// Tab page titled "Action" that has no controls yet; most interface members do nothing.
    /// </summary>
    public class TokenActionPage : TabPage, ITokenManagementPage
    {
        private System.ComponentModel.IContainer components = null;

        public SessionInfo Session { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        public ISDatabase Database { get; set; }

        public Guid PersonnelID { get; set; }
        public Guid TokenID { get; set; }
        
        public TokenActionPage(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
            : base("Action")
        {
            InitializeComponent();

            Session = session;
            OutputDebugHandler = outputDebugHandler;
            // The database comes from the session's project, so session and its Project must be
            // non-null when the page is built.
            Database = Session.Project.MainDatabase;
        }

        /// <summary>
        /// While tokens are being added nothing changes. Otherwise the first call, with control
        /// null, walks the page's own Controls and leaves the page's Enabled as it is. Each nested
        /// call sets that child's Enabled and then recurses into its children. Example: for page,
        /// then group, then button, both group and button get the new state.
        /// </summary>
        public void EnableControls(bool enabled, bool addingTokens = false, bool bulkModifying = false, Control control = null)
        {
            if (!addingTokens)
            {
                var controls = Controls;

                if (control != null)
                {
                    control.Enabled = enabled;
                    controls = control.Controls;
                }

                // With no child controls the loop body never runs, so the call has no effect.
                foreach (Control childControl in controls)
                {
                    EnableControls(enabled, addingTokens, bulkModifying, childControl);
                }
            }
        }

        public void OnTokenSelection(Guid personnelID, Guid tokenID)
        {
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
        }
    }
}
