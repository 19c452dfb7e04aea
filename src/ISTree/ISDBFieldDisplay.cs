using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using CaldaVan.ISMessaging;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object that draws the value of database fields of the current row (for example
    /// of a grid, or of a card read): as an image for a picture, as its label otherwise.
    /// </summary>
    [Serializable]
    public class ISDBFieldDisplay : ISScreenObject
    {
        private NodeLink<ISDBGridControl> dbGrid;
        private List<SourceField> sourceFields;

        /// <summary>
        /// Creates a display with no fields.
        /// </summary>
        public ISDBFieldDisplay()
        {
            this.SourceFields = new List<SourceField>();
        }

        /// <summary>
        /// The grid whose selected row is shown, or null.
        /// </summary>
        public ISDBGridControl DBGrid
        {
            get { return this.dbGrid.Get(this); }
            set { this.dbGrid.Set(value); }
        }

        /// <summary>
        /// The fields shown, in order.
        /// </summary>
        public List<SourceField> SourceFields
        {
            get
            {
                return this.sourceFields;
            }

            set
            {
                this.sourceFields = value;
                this.AdoptSourceFields();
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
        /// The value to show for a row: the image bytes or the text of the single field, or the
        /// text values of several fields joined by spaces. Null when there is no
        /// row or no matching column.
        /// </summary>
        public object GetDisplayValue(List<ColumnInfo> columns, List<object> row)
        {
            if (columns == null || row == null || this.sourceFields == null)
            {
                return null;
            }

            List<object> values = new List<object>();
            foreach (SourceField source in this.sourceFields)
            {
                ISDBField field = source == null ? null : source.DatabaseField;
                if (field == null)
                {
                    continue;
                }

                for (int index = 0; index < columns.Count && index < row.Count; index++)
                {
                    if (columns[index] != null && columns[index].Name == field.FieldName)
                    {
                        if (row[index] != null && !(row[index] is DBNull))
                        {
                            values.Add(row[index]);
                        }

                        break;
                    }
                }
            }

            if (values.Count == 0)
            {
                return null;
            }

            if (values.Count == 1)
            {
                // Image bytes stay bytes; any other value is shown as its text (ISDraw labels
                // only strings).
                return values[0] is byte[] ? values[0] : values[0].ToString();
            }

            StringBuilder text = new StringBuilder();
            foreach (object value in values)
            {
                if (value is byte[])
                {
                    continue;
                }

                if (text.Length > 0)
                {
                    text.Append(' ');
                }

                text.Append(value);
            }

            return text.ToString();
        }

        /// <summary>
        /// Copies another display into this one and takes over its field list.
        /// </summary>
        public override void Update(ISObject source)
        {
            base.Update(source);
            this.AdoptSourceFields();
        }

        /// <summary>
        /// Makes this display resolve the fields of its list.
        /// </summary>
        private void AdoptSourceFields()
        {
            if (this.sourceFields != null)
            {
                foreach (SourceField source in this.sourceFields)
                {
                    if (source != null)
                    {
                        source.Owner = this;
                    }
                }
            }
        }

        /// <summary>
        /// Takes over the deserialized field list.
        /// </summary>
        [OnDeserialized]
        private void OnFieldDisplayDeserialized(StreamingContext context)
        {
            this.AdoptSourceFields();
        }
    }
}
