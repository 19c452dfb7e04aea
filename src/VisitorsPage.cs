/*
 * Provides a "Visitors" tab that stores the session, debug handler, main database, and personnel
 * and token IDs but builds no controls. Unlike the token pages, it does not implement
 * ITokenManagementPage.
 */
using System;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    public class VisitorsPage : TabPage
    {
        private System.ComponentModel.IContainer components = null;

        public SessionInfo Session { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        public ISDatabase Database { get; set; }

        public Guid PersonnelID { get; set; }
        public Guid TokenID { get; set; }

        public VisitorsPage(SessionInfo session, EventHandler<LogMessageArgs> outputDebugHandler)
            : base("Visitors")
        {
            InitializeComponent();

            Session = session;
            OutputDebugHandler = outputDebugHandler;
            // The database comes from the session's project, so session and its Project must be
            // non-null when the page is built.
            Database = Session.Project.MainDatabase;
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
