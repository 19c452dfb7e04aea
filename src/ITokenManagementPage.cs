using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A page of the tokens tab: shows and edits part of the selected person's or token's record.
    /// </summary>
    public interface ITokenManagementPage
    {
        /// <summary>
        /// Enables or disables the page's controls for the current mode.
        /// </summary>
        void EnableControls(bool enabled, bool addingTokens = false, bool bulkModifying = false, Control control = null);

        /// <summary>
        /// Called when the selected person or token changes.
        /// </summary>
        void OnTokenSelection(Guid personnelID, Guid tokenID);

        /// <summary>
        /// Adds the columns of a table that the page shows.
        /// </summary>
        void GetDatabaseColumns(string tableName, List<string> columns);

        /// <summary>
        /// Shows a row of a table in the page's controls.
        /// </summary>
        void SetControlValues(string tableName, List<ColumnInfo> columns, List<object> row);

        /// <summary>
        /// Reads the page's controls into a row of a table.
        /// </summary>
        void GetControlValues(string tableName, List<ColumnInfo> columns, List<object> row, bool searching = false);

        /// <summary>
        /// Fills a row of a table with the page's default values.
        /// </summary>
        void GetDefaultValues(string tableName, List<ColumnInfo> columns, List<object> row);

        /// <summary>
        /// Called when a node was added to the project.
        /// </summary>
        void OnNodeAdded(uint objectID);

        /// <summary>
        /// Called when a node is about to be deleted.
        /// </summary>
        void OnNodeDeleting(uint objectID);

        /// <summary>
        /// Called when a node was deleted.
        /// </summary>
        void OnNodeDeleted(uint objectID);

        /// <summary>
        /// Called when a node changed.
        /// </summary>
        void OnNodeChanged(uint objectID);
    }
}
