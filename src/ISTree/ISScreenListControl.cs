using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a control: Lists screens and opens the one chosen.
    /// </summary>
    [Serializable]
    public class ISScreenListControl : ISScreenObject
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
