using System;
using System.ComponentModel;
using CaldaVan.ISMessaging;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A field (column) of a database table.
    /// </summary>
    [Serializable]
    public class ISDBField : ISObject
    {
        /// <summary>
        /// The table the field belongs to.
        /// </summary>
        [Browsable(false)]
        public new ISDBTable Parent
        {
            get { return base.Parent as ISDBTable; }
        }

        /// <summary>
        /// Name of the column in the database (Name is the name shown).
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Type of the column.
        /// </summary>
        public FieldType FieldType { get; set; }

        /// <summary>
        /// True when the column is (part of) the table's primary key.
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// True for a column that the users added (rather than one of the product's).
        /// </summary>
        public bool IsCustom { get; set; }

        /// <summary>
        /// True for a text column.
        /// </summary>
        public bool IsAlpha
        {
            get { return this.FieldType == FieldType.Alpha || this.FieldType == FieldType.String; }
        }

        /// <summary>
        /// True for a numeric column.
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                FieldType type = this.FieldType;
                return type == FieldType.INT8 || type == FieldType.INT16 || type == FieldType.UINT16 ||
                    type == FieldType.INT32 || type == FieldType.UINT32 || type == FieldType.Float;
            }
        }

        /// <summary>
        /// The column description used in database requests.
        /// </summary>
        public ColumnInfo ToColumnInfo()
        {
            return new ColumnInfo(this.FieldName, this.FieldType);
        }
    }
}
