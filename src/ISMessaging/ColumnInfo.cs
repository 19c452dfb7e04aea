using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Describes one column of a database request or reply.
    /// </summary>
    [Serializable]
    public class ColumnInfo
    {
        /// <summary>
        /// Creates a nullable, non-key column of the given name and type.
        /// </summary>
        public ColumnInfo(string name, FieldType fieldType)
            : this(name, fieldType, 0, true, false, UpdateFlags.None)
        {
        }

        /// <summary>
        /// Creates a column.
        /// </summary>
        public ColumnInfo(string name, FieldType fieldType, int size, bool allowNull, bool isPrimaryKey, UpdateFlags flags)
        {
            this.Name = name;
            this.FieldType = fieldType;
            this.Size = size;
            this.AllowNull = allowNull;
            this.IsPrimaryKey = isPrimaryKey;
            this.Flags = flags;
        }

        /// <summary>
        /// The column name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The column type.
        /// </summary>
        public FieldType FieldType { get; set; }

        /// <summary>
        /// The size of a text column, or 0.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// True when the column accepts null.
        /// </summary>
        public bool AllowNull { get; set; }

        /// <summary>
        /// True when the column is the table's primary key.
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// How the column takes part in an update.
        /// </summary>
        public UpdateFlags Flags { get; set; }

        /// <summary>
        /// Returns the column name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
