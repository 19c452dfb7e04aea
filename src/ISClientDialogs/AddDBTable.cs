using System.ComponentModel;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The new custom database table.
    /// </summary>
    public class AddDBTable
    {
        /// <summary>
        /// Creates the dialog for a table in the "extra" schema of custom tables.
        /// </summary>
        public AddDBTable()
        {
            this.Schema = "extra";
            this.DisplayName = string.Empty;
            this.TableName = string.Empty;
        }

        /// <summary>
        /// The schema of the table.
        /// </summary>
        [Description("The database schema of the table.")]
        public string Schema { get; set; }

        /// <summary>
        /// The name shown for the table.
        /// </summary>
        [DisplayName("Display Name"), Description("The name shown for the table.")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The table's name in the database.
        /// </summary>
        [DisplayName("Table Name"), Description("The table's name in the database.")]
        public string TableName { get; set; }
    }
}
