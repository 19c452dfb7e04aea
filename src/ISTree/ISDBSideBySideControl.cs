using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a control: Shows a database table's rows side by side, one column per row.
    /// </summary>
    [Serializable]
    public class ISDBSideBySideControl : ISScreenObject
    {
        /// <summary>
        /// Always true: the object is shown as a hosted control.
        /// </summary>
        public override bool IsCustomControl
        {
            get { return true; }
        }
    }
}
