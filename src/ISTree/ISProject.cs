using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// The project: the root of the tree. Its children are the root folders; the Root_*
    /// properties point at them.
    /// </summary>
    [Serializable]
    public class ISProject : ISObject
    {
        /// <summary>
        /// Nodes by ID, filled as nodes are looked up (local to this copy of the project).
        /// </summary>
        [NonSerialized]
        private Dictionary<uint, ISObject> index;

        /// <summary>
        /// The setup node.
        /// </summary>
        public ISSetup Root_Setup { get; set; }

        /// <summary>
        /// Folder of the sites (sites hold areas, areas hold RTUs).
        /// </summary>
        public ISObject Root_SystemLayout { get; set; }

        /// <summary>
        /// Folder of the drivers.
        /// </summary>
        public ISObject Root_Drivers { get; set; }

        /// <summary>
        /// Folder of the popup screen groups (each holds popup screens).
        /// </summary>
        public ISObject Root_PopupScreens { get; set; }

        /// <summary>
        /// Folder of the popup queues.
        /// </summary>
        public ISObject Root_PopupQueues { get; set; }

        /// <summary>
        /// Folder of the scheduled event groups (each holds scheduled events).
        /// </summary>
        public ISObject Root_ScheduledEvents { get; set; }

        /// <summary>
        /// Folder of the documents.
        /// </summary>
        public ISObject Root_Documentation { get; set; }

        /// <summary>
        /// Folder of the project's reports.
        /// </summary>
        public ISObject Root_Reports { get; set; }

        /// <summary>
        /// Folder of the reports that come with the application.
        /// </summary>
        public ISObject Root_ApplicationReports { get; set; }

        /// <summary>
        /// Folder of the images that come with the application.
        /// </summary>
        public ISObject Root_ApplicationImages { get; set; }

        /// <summary>
        /// Folder of the project's images.
        /// </summary>
        public ISObject Root_ProjectImages { get; set; }

        /// <summary>
        /// Folder of the badges.
        /// </summary>
        public ISObject Root_Badges { get; set; }

        /// <summary>
        /// Folder of the user levels.
        /// </summary>
        public ISObject Root_UserLevels { get; set; }

        /// <summary>
        /// Folder of the access groups.
        /// </summary>
        public ISObject Root_AccessGroups { get; set; }

        /// <summary>
        /// Folder of the holiday groups.
        /// </summary>
        public ISObject Root_Holidays { get; set; }

        /// <summary>
        /// Folder of the global time zones.
        /// </summary>
        public ISObject Root_TimeZones { get; set; }

        /// <summary>
        /// The main database node (its tables and their fields).
        /// </summary>
        public ISDatabase MainDatabase { get; set; }

        /// <summary>
        /// The node with the given ID anywhere in the project (the project itself included), or
        /// null.
        /// </summary>
        public ISObject FindNodeByID(uint id)
        {
            if (id == 0)
            {
                return null;
            }

            if (id == this.ID)
            {
                return this;
            }

            lock (this.IndexLock)
            {
                if (this.index == null)
                {
                    this.index = new Dictionary<uint, ISObject>();
                }

                ISObject node;
                if (this.index.TryGetValue(id, out node) && node.ID == id && node.Project == this && this.IsInTree(node))
                {
                    return node;
                }

                // Not known (or moved, renumbered or removed since): walk the tree, noting every
                // node on the way.
                this.index.Clear();
                ISObject found = null;
                this.IndexNodes(this, id, ref found);
                return found;
            }
        }

        /// <summary>
        /// The node with the given ID if it is of type T, or null.
        /// </summary>
        public T FindNode<T>(uint id) where T : ISObject
        {
            return this.FindNodeByID(id) as T;
        }

        /// <summary>
        /// Makes a deep copy of source and its subtree for editing. The copy keeps the IDs of
        /// the originals, or gets new ones when newIDs is set; it points at the parent of its
        /// source (so it still finds its project) but is not one of its children.
        /// </summary>
        public ISObject Clone(ISObject source, bool newIDs)
        {
            if (source == null)
            {
                return null;
            }

            ISObject copy = source.DeepCopy();
            copy.SetDetachedParent(source.Parent);
            if (newIDs)
            {
                uint lastID = MaxID(this);
                RenumberNodes(copy, ref lastID);
            }

            return copy;
        }

        /// <summary>
        /// True when the node is left out of the trees: it is a child of a node that hides its
        /// children.
        /// </summary>
        public bool IsTreeNodeHidden(ISObject obj)
        {
            return obj != null && obj.Parent != null && obj.Parent.HasHiddenChildren;
        }

        /// <summary>
        /// True when there is at least one access group under parent (null: the access groups
        /// folder).
        /// </summary>
        public bool HasAccessGroups(ISObject parent = null)
        {
            ISObject folder = parent ?? this.Root_AccessGroups;
            if (folder == null)
            {
                return false;
            }

            foreach (ISObject child in folder)
            {
                if (child is ISAccessGroup)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lock object of the index (created on first use, so also after deserialization).
        /// </summary>
        private object IndexLock
        {
            get
            {
                if (this.indexLock == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref this.indexLock, new object(), null);
                }

                return this.indexLock;
            }
        }

        [NonSerialized]
        private object indexLock;

        /// <summary>
        /// True when node is reached from the project by following child lists (a detached
        /// clone only points at a parent).
        /// </summary>
        private bool IsInTree(ISObject node)
        {
            for (ISObject child = node; child.Parent != null; child = child.Parent)
            {
                if (!child.Parent.Children.Contains(child))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds every node under start to the index and notes the one with the wanted ID.
        /// </summary>
        private void IndexNodes(ISObject start, uint id, ref ISObject found)
        {
            foreach (ISObject child in start)
            {
                if (child.ID != 0)
                {
                    this.index[child.ID] = child;
                    if (child.ID == id && found == null)
                    {
                        found = child;
                    }
                }

                this.IndexNodes(child, id, ref found);
            }
        }

        /// <summary>
        /// The highest ID in the subtree of start.
        /// </summary>
        private static uint MaxID(ISObject start)
        {
            uint max = start.ID;
            foreach (ISObject child in start)
            {
                max = Math.Max(max, MaxID(child));
            }

            return max;
        }

        /// <summary>
        /// Gives every node of the subtree the next free ID.
        /// </summary>
        private static void RenumberNodes(ISObject start, ref uint lastID)
        {
            start.ID = ++lastID;
            foreach (ISObject child in start)
            {
                RenumberNodes(child, ref lastID);
            }
        }
    }
}
