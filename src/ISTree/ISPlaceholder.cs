using System;
using System.ComponentModel;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A folder node: it groups nodes of one type (for example images, sounds or scheduled
    /// events), and for files it can be a directory.
    /// </summary>
    [Serializable]
    public class ISPlaceholder : ISObject
    {
        /// <summary>
        /// Whether the folder is a group or a directory of files.
        /// </summary>
        public PlaceholderType PlaceholderType { get; set; }

        /// <summary>
        /// The type of node the folder holds, or null.
        /// </summary>
        [Browsable(false)]
        public Type ChildType { get; set; }

        /// <summary>
        /// True when the folder holds nodes of type T.
        /// </summary>
        public override bool IsPlaceholder<T>()
        {
            return this.ChildType != null && typeof(T).IsAssignableFrom(this.ChildType);
        }

        /// <summary>
        /// A folder takes, from another folder, the nodes of its child type and the folders of
        /// the same child type.
        /// </summary>
        public override bool CanDrop(ISObject dragged)
        {
            ISPlaceholder folder = dragged as ISPlaceholder;
            return base.CanDrop(dragged) && this.ChildType != null &&
                (this.ChildType.IsInstanceOfType(dragged) || (folder != null && folder.ChildType == this.ChildType));
        }
    }
}
