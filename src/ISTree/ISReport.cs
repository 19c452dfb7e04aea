using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A report definition file (RDL).
    /// </summary>
    [Serializable]
    public class ISReport : ISObject
    {
        /// <summary>
        /// Position of the report among its siblings (0 = first).
        /// </summary>
        public int Index
        {
            get { return this.Parent != null ? Math.Max(0, this.Parent.Children.IndexOf(this)) : 0; }
        }
    }
}
