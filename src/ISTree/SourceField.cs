using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A database field whose value an ISDBFieldDisplay shows.
    /// </summary>
    [Serializable]
    public class SourceField
    {
        /// <summary>
        /// The node whose project resolves DatabaseField.
        /// </summary>
        [NonSerialized]
        private ISObject owner;

        private NodeLink<ISDBField> databaseField;

        /// <summary>
        /// Creates an entry with no field.
        /// </summary>
        public SourceField()
        {
        }

        /// <summary>
        /// Creates an entry for a field.
        /// </summary>
        public SourceField(ISDBField databaseField)
        {
            this.DatabaseField = databaseField;
        }

        /// <summary>
        /// The field, or null.
        /// </summary>
        public ISDBField DatabaseField
        {
            get { return this.databaseField.Get(this.owner); }
            set { this.databaseField.Set(value); }
        }

        /// <summary>
        /// The node whose project resolves DatabaseField (the display that lists this entry).
        /// </summary>
        internal ISObject Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }
    }
}
