using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CaldaVan.ISMessaging;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a grid of the rows of a database table. The field controls and
    /// displays linked to it show its selected row.
    /// </summary>
    [Serializable]
    public class ISDBGridControl : ISScreenObject
    {
        private NodeLink<ISDBTable> table;
        private List<DBField> dbFields;

        /// <summary>
        /// Creates a grid with no columns.
        /// </summary>
        public ISDBGridControl()
        {
            this.DBFields = new List<DBField>();
        }

        /// <summary>
        /// The table shown, or null.
        /// </summary>
        public ISDBTable Table
        {
            get { return this.table.Get(this); }
            set { this.table.Set(value); }
        }

        /// <summary>
        /// The columns shown, in order.
        /// </summary>
        public List<DBField> DBFields
        {
            get
            {
                return this.dbFields;
            }

            set
            {
                this.dbFields = value;
                this.AdoptFields();
            }
        }

        /// <summary>
        /// False: its own settings are edited in a property grid.
        /// </summary>
        public override bool HasCustomUIForm
        {
            get { return false; }
        }

        /// <summary>
        /// Always true: the object is shown as a hosted control.
        /// </summary>
        public override bool IsCustomControl
        {
            get { return true; }
        }

        /// <summary>
        /// The columns the grid reads, in the order of its grid columns: the listed fields whose
        /// type the grid shows, then the table's primary keys that are not listed.
        /// </summary>
        public List<ColumnInfo> GetColumns()
        {
            List<ColumnInfo> columns = new List<ColumnInfo>();
            List<string> names = new List<string>();
            if (this.dbFields != null)
            {
                foreach (DBField dbField in this.dbFields)
                {
                    ISDBField field = dbField == null ? null : dbField.Field;
                    if (field != null && IsShownType(field.FieldType))
                    {
                        columns.Add(MakeColumn(field));
                        names.Add(field.FieldName);
                    }
                }
            }

            ISDBTable gridTable = this.Table;
            if (gridTable != null)
            {
                foreach (ISObject child in gridTable)
                {
                    ISDBField field = child as ISDBField;
                    if (field != null && field.IsPrimaryKey && !names.Contains(field.FieldName) && IsShownType(field.FieldType))
                    {
                        columns.Add(MakeColumn(field));
                        names.Add(field.FieldName);
                    }
                }
            }

            return columns;
        }

        /// <summary>
        /// Copies another grid into this one and takes over its columns.
        /// </summary>
        public override void Update(ISObject source)
        {
            base.Update(source);
            this.AdoptFields();
        }

        /// <summary>
        /// True for the field types the grid has a column for (uuid keys as hidden text columns).
        /// </summary>
        private static bool IsShownType(FieldType type)
        {
            switch (type)
            {
                case FieldType.Duration:
                case FieldType.Time:
                case FieldType.UINT8:
                case FieldType.Alpha:
                case FieldType.INT8:
                case FieldType.INT16:
                case FieldType.UINT16:
                case FieldType.INT32:
                case FieldType.UINT32:
                case FieldType.Float:
                case FieldType.Guid:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The column description of a field.
        /// </summary>
        private static ColumnInfo MakeColumn(ISDBField field)
        {
            ColumnInfo column = new ColumnInfo(field.FieldName, field.FieldType);
            column.IsPrimaryKey = field.IsPrimaryKey;
            return column;
        }

        /// <summary>
        /// Makes this grid resolve the fields of its columns.
        /// </summary>
        private void AdoptFields()
        {
            if (this.dbFields != null)
            {
                foreach (DBField dbField in this.dbFields)
                {
                    if (dbField != null)
                    {
                        dbField.Owner = this;
                    }
                }
            }
        }

        /// <summary>
        /// Takes over the deserialized columns.
        /// </summary>
        [OnDeserialized]
        private void OnGridDeserialized(StreamingContext context)
        {
            this.AdoptFields();
        }
    }
}
