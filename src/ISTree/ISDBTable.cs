using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A table (or view) of a database; its children are its fields (<see cref="ISDBField"/>).
    /// </summary>
    [Serializable]
    public class ISDBTable : ISObject
    {
        /// <summary>
        /// Schema of the table in the database.
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// Name of the table in the database (Name is the name shown).
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// True for a table that the users added (rather than one of the product's).
        /// </summary>
        public bool IsCustom { get; set; }

        /// <summary>
        /// The field with the given column name, or null.
        /// </summary>
        public ISDBField GetField(string fieldName)
        {
            foreach (ISObject child in this)
            {
                ISDBField field = child as ISDBField;
                if (field != null && string.Equals(field.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return field;
                }
            }

            return null;
        }
    }
}
