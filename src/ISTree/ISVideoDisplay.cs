using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a control: Shows the live video of a camera.
    /// </summary>
    [Serializable]
    public class ISVideoDisplay : ISScreenObject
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
