using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a control that shows and edits one database field.
    /// </summary>
    [Serializable]
    public class ISDBFieldControl : ISScreenObject
    {
        private NodeLink<ISDBField> dbField;

        /// <summary>
        /// The field shown, or null.
        /// </summary>
        public ISDBField DBField
        {
            get { return this.dbField.Get(this); }
            set { this.dbField.Set(value); }
        }

        /// <summary>
        /// The kind of input control.
        /// </summary>
        public DBControlType ControlType { get; set; }

        /// <summary>
        /// Whether the field can be changed for several rows at once.
        /// </summary>
        public bool CanBulkModify { get; set; }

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
    }
}
