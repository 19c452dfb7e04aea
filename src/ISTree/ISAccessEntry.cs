using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An access entry of an access panel (a door or reader that access sets grant); kept under
    /// the panel's access entry folder.
    /// </summary>
    [Serializable]
    public class ISAccessEntry : ISObject
    {
        /// <summary>
        /// An access entry is what access sets hold.
        /// </summary>
        public override bool IsAccessEntry
        {
            get { return true; }
        }
    }
}
