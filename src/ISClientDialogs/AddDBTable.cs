using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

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

        /// <summary>
        /// The schema and table name must be plain SQL names (letters, digits, underscores).
        /// </summary>
        public List<string> Validate()
        {
            List<string> errors = new List<string>();
            if (!IsName(this.Schema))
                errors.Add("The schema must be a name of letters, digits and underscores.");
            if (!IsName(this.TableName))
                errors.Add("The table name must be a name of letters, digits and underscores.");
            return errors;
        }

        /// <summary>
        /// True for a plain SQL name: a letter or underscore, then letters, digits, underscores.
        /// </summary>
        internal static bool IsName(string name)
        {
            return name != null && Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$");
        }
    }
}
