using System;
using System.Runtime.Serialization;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A document file (PDF, HTML) of the documentation folder.
    /// </summary>
    [Serializable]
    public class ISDocument : ISObject
    {
        [OptionalField]
        private NodeLink<ISUserLevel> userLevel;

        /// <summary>
        /// The user level needed to open the document, or null.
        /// </summary>
        public ISUserLevel UserLevel
        {
            get { return this.userLevel.Get(this); }
            set { this.userLevel.Set(value); }
        }
    }
}
