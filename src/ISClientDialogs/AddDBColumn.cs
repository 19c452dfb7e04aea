using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISMessaging;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// The new column of a database table.
    /// </summary>
    public class AddDBColumn : IChoiceSource
    {
        /// <summary>
        /// Creates the dialog for a text column.
        /// </summary>
        public AddDBColumn()
        {
            this.DisplayName = string.Empty;
            this.FieldName = string.Empty;
            this.FieldType = FieldType.String;
            this.SpecialFieldType = string.Empty;
        }

        /// <summary>
        /// The name shown for the column.
        /// </summary>
        [DisplayName("Display Name"), Description("The name shown for the column.")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The column's name in the database (stored in lower case).
        /// </summary>
        [DisplayName("Field Name"), Description("The column's name in the database.")]
        public string FieldName { get; set; }

        /// <summary>
        /// The type of the column.
        /// </summary>
        [DisplayName("Field Type"), Description("The type of the column.")]
        [TypeConverter(typeof(NodeConverter))]
        public FieldType FieldType { get; set; }

        /// <summary>
        /// The length of a text column (0 = unlimited).
        /// </summary>
        [DisplayName("Field Size"), Description("The length of a text column; 0 for no limit.")]
        public int FieldSize { get; set; }

        /// <summary>
        /// The digits after the point of a number column.
        /// </summary>
        [DisplayName("Field Precision"), Description("The digits after the decimal point of a number column.")]
        public int FieldPrecision { get; set; }

        /// <summary>
        /// The special use of the column, if any.
        /// </summary>
        [DisplayName("Special Field Type"), Description("The special use of the column; empty for none.")]
        public string SpecialFieldType { get; set; }

        /// <summary>
        /// Each field type once (the enum has several names for some values).
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            return Enum.GetValues(typeof(FieldType)).Cast<FieldType>().Distinct().ToList();
        }

        /// <summary>
        /// The field name must be a plain SQL name; size and precision cannot be negative.
        /// </summary>
        public List<string> Validate()
        {
            List<string> errors = new List<string>();
            if (!AddDBTable.IsName(this.FieldName))
                errors.Add("The field name must be a name of letters, digits and underscores.");
            if (this.FieldSize < 0 || this.FieldPrecision < 0)
                errors.Add("The field size and precision cannot be negative.");
            return errors;
        }
    }
}
