using System;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Raised by a database field control when the user changes its value.
    /// </summary>
    public class ValueChangedArgs : EventArgs
    {
        /// <summary>
        /// The field control whose value changed.
        /// </summary>
        public ISDBFieldControl FieldControl { get; set; }

        /// <summary>
        /// The new value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ValueChangedArgs(ISDBFieldControl fieldControl, object value)
        {
            this.FieldControl = fieldControl;
            this.Value = value;
        }
    }
}
