using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a control: shows the selected row of the database grid on the
    /// same screen, one line per column, each field's name beside its value.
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
