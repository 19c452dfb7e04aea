using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen shown in its own window, for example the status pop-up of a panel.
    /// </summary>
    [Serializable]
    public class ISPopupScreen : ISScreen
    {
        private NodeLink<ISObject> baseObject;

        /// <summary>
        /// Creates a 400 x 300 pop-up screen.
        /// </summary>
        public ISPopupScreen()
        {
            this.Width = 400;
            this.Height = 300;
        }

        /// <summary>
        /// The node the pop-up belongs to (for example a panel), or null.
        /// </summary>
        public ISObject BaseObject
        {
            get { return this.baseObject.Get(this); }
            set { this.baseObject.Set(value); }
        }
    }
}
