using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A column of a database grid control: the field shown, its width and whether it is shown.
    /// </summary>
    [Serializable]
    public class DBField
    {
        /// <summary>
        /// The node whose project resolves Field.
        /// </summary>
        [NonSerialized]
        private ISObject owner;

        private NodeLink<ISDBField> field;

        /// <summary>
        /// Creates a column.
        /// </summary>
        /// <param name="field">The field shown.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="visible">Whether the column is shown.</param>
        /// <param name="caption">The column heading, or null for the field's name.</param>
        public DBField(ISDBField field, int width, bool visible, string caption)
        {
            this.Field = field;
            this.Width = width;
            this.Visible = visible;
            this.Caption = caption;
        }

        /// <summary>
        /// The field shown, or null.
        /// </summary>
        public ISDBField Field
        {
            get { return this.field.Get(this.owner); }
            set { this.field.Set(value); }
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Whether the column is shown.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// The column heading, or null for the field's name.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The node whose project resolves Field (the grid that lists this column).
        /// </summary>
        internal ISObject Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }
    }
}
