using System;
using System.Runtime.Serialization;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A report definition file (RDL).
    /// </summary>
    [Serializable]
    public class ISReport : ISObject
    {
        [OptionalField]
        private NodeLink<ISUserLevel> userLevel;

        /// <summary>
        /// Position of the report among its siblings (0 = first).
        /// </summary>
        public int Index
        {
            get { return this.Parent != null ? Math.Max(0, this.Parent.Children.IndexOf(this)) : 0; }
        }

        /// <summary>
        /// The user level needed to open the report, or null.
        /// </summary>
        public ISUserLevel UserLevel
        {
            get { return this.userLevel.Get(this); }
            set { this.userLevel.Set(value); }
        }
    }
}
