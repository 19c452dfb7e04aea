using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A reference from screen data to another node of the tree. It stores the node's ID, which
    /// travels in messages, and resolves it through the owner's project, so that it always gives
    /// the node that is in the local project. A node set locally and not (yet) found in the
    /// project, such as one on a detached editing copy, is given back as it was set.
    /// </summary>
    /// <typeparam name="T">The node type referred to.</typeparam>
    [Serializable]
    internal struct NodeLink<T> where T : ISObject
    {
        /// <summary>
        /// ID of the node (0 = none, or a node without an ID).
        /// </summary>
        private uint id;

        /// <summary>
        /// The node as it was last set on this side.
        /// </summary>
        [NonSerialized]
        private T node;

        /// <summary>
        /// ID of the node referred to, 0 for none.
        /// </summary>
        public uint ID
        {
            get { return this.id; }
        }

        /// <summary>
        /// The node referred to, looked up in the project of owner.
        /// </summary>
        public T Get(ISObject owner)
        {
            if (this.id != 0 && owner != null)
            {
                ISProject project = owner.Project;
                if (project != null)
                {
                    T found = project.FindNode<T>(this.id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return this.node;
        }

        /// <summary>
        /// Refers to value (null for none).
        /// </summary>
        public void Set(T value)
        {
            this.node = value;
            this.id = value == null ? 0 : value.ID;
        }
    }
}
