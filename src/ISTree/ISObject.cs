using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using CaldaVan.UIFramework;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// Base of every node of the project tree: an ID, a name, a parent and an ordered list of
    /// children. Enumerating a node gives its children.
    /// </summary>
    /// <remarks>
    /// The parent pointer is not serialized, so a node sent in a message carries its own subtree
    /// only; after deserialization every child points at its parent again. Properties that refer
    /// to other nodes elsewhere in the tree store the node's ID and resolve it through
    /// <see cref="Project"/> (see <see cref="ResolveNode{T}(uint)"/>), so that they always give
    /// the node that is in the local project, which callers compare by reference.
    /// </remarks>
    [Serializable]
    public class ISObject : IEnumerable<ISObject>
    {
        /// <summary>
        /// Separator between the names of a <see cref="ValueName"/> path.
        /// </summary>
        public const char ValueNameSeparator = '.';

        /// <summary>
        /// The children, in order.
        /// </summary>
        private List<ISObject> children = new List<ISObject>();

        /// <summary>
        /// Creates a node with no ID and no name.
        /// </summary>
        public ISObject()
        {
            this.Name = string.Empty;
        }

        /// <summary>
        /// ID of the node, unique in the project (0 = not yet assigned).
        /// </summary>
        [ReadOnly(true)]
        public uint ID { get; set; }

        /// <summary>
        /// Name of the node.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The node this one is a child of (null for the project and for detached nodes). A
        /// clone made by <see cref="ISProject.Clone"/> points at the parent of its source without
        /// being one of its children.
        /// </summary>
        [Browsable(false)]
        public ISObject Parent
        {
            get { return this.parent; }
        }

        [NonSerialized]
        private ISObject parent;

        /// <summary>
        /// Whether the node is shown expanded in the design tree (local to this client).
        /// </summary>
        [Browsable(false)]
        public bool Expanded
        {
            get { return this.expanded; }
            set { this.expanded = value; }
        }

        [NonSerialized]
        private bool expanded;

        /// <summary>
        /// The project this node belongs to (the root of its parent chain), or null.
        /// </summary>
        [Browsable(false)]
        public ISProject Project
        {
            get
            {
                ISObject node = this;
                while (node != null)
                {
                    ISProject project = node as ISProject;
                    if (project != null)
                    {
                        return project;
                    }

                    node = node.Parent;
                }

                return null;
            }
        }

        /// <summary>
        /// The children, in order.
        /// </summary>
        [Browsable(false)]
        public IList<ISObject> Children
        {
            get { return this.children; }
        }

        /// <summary>
        /// Number of children.
        /// </summary>
        [Browsable(false)]
        public int Count
        {
            get { return this.children.Count; }
        }

        /// <summary>
        /// The child at the given position.
        /// </summary>
        public ISObject this[int index]
        {
            get { return this.children[index]; }
        }

        /// <summary>
        /// Path of names from below the project down to this node, separated by
        /// <see cref="ValueNameSeparator"/>; used as drag-and-drop data and as display text.
        /// <see cref="GetObjectFromValueName"/> turns it back into the node.
        /// </summary>
        [Browsable(false)]
        public string ValueName
        {
            get
            {
                if (this.Parent == null || this.Parent is ISProject)
                {
                    return this.Name;
                }

                return this.Parent.ValueName + ValueNameSeparator + this.Name;
            }
        }

        /// <summary>
        /// Key of the node's image in the tree image lists (the type name).
        /// </summary>
        [Browsable(false)]
        public virtual string ImageKey
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Key of the node's image when selected.
        /// </summary>
        [Browsable(false)]
        public virtual string SelectedImageKey
        {
            get { return this.ImageKey; }
        }

        /// <summary>
        /// The nearest RTU above this node, or null.
        /// </summary>
        [Browsable(false)]
        public ISRTU RTUParent
        {
            get { return this.FindParent<ISRTU>(); }
        }

        /// <summary>
        /// True when the node's children are not shown in the trees.
        /// </summary>
        [Browsable(false)]
        public virtual bool HasHiddenChildren
        {
            get { return false; }
        }

        /// <summary>
        /// True when the node is edited in a form of its own instead of the property pages.
        /// </summary>
        [Browsable(false)]
        public virtual bool HasCustomUIForm
        {
            get { return false; }
        }

        /// <summary>
        /// True when children may be added to this node.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanAdd
        {
            get { return false; }
        }

        /// <summary>
        /// True when nodes may be added beside this one.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanAddSiblings
        {
            get { return this.Parent != null && this.Parent.CanAdd; }
        }

        /// <summary>
        /// True when the node may be deleted: every node except the project and its root folders.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanDelete
        {
            get { return this.Parent != null && !(this.Parent is ISProject); }
        }

        /// <summary>
        /// True when the node (and its points) can be reprogrammed.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanReprogram
        {
            get { return false; }
        }

        /// <summary>
        /// True when the node is an access entry of an access set.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsAccessEntry
        {
            get { return false; }
        }

        /// <summary>
        /// True when the node is a time zone.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsTimeZone
        {
            get { return false; }
        }

        /// <summary>
        /// Entries kept inside the node rather than as child nodes (for example the intervals of
        /// a time zone); null when it has none.
        /// </summary>
        [Browsable(false)]
        public virtual IEnumerable InternalList
        {
            get { return null; }
        }

        /// <summary>
        /// Full type name of the node's quick-configuration class, or null when it has none.
        /// </summary>
        [Browsable(false)]
        public virtual string GetQuickConfigName
        {
            get { return null; }
        }

        /// <summary>
        /// Turns a <see cref="ValueName"/> back into the node of the project, or null.
        /// </summary>
        public static ISObject GetObjectFromValueName(string valueName, ISProject project)
        {
            if (string.IsNullOrEmpty(valueName) || project == null)
            {
                return null;
            }

            return FindByPath(project, valueName);
        }

        /// <summary>
        /// Finds, among the children of start and their descendants, the node whose path of
        /// names is the given string. Names may themselves hold the separator, so every child
        /// whose name is a prefix of the path is tried.
        /// </summary>
        private static ISObject FindByPath(ISObject start, string path)
        {
            foreach (ISObject child in start.children)
            {
                string name = child.Name ?? string.Empty;
                if (!path.StartsWith(name, StringComparison.Ordinal))
                {
                    continue;
                }

                if (path.Length == name.Length)
                {
                    return child;
                }

                if (path[name.Length] == ValueNameSeparator)
                {
                    ISObject found = FindByPath(child, path.Substring(name.Length + 1));
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Enumerates the children.
        /// </summary>
        public IEnumerator<ISObject> GetEnumerator()
        {
            return this.children.GetEnumerator();
        }

        /// <summary>
        /// Enumerates the children.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Adds a child at the given position (-1 or past the end appends) and makes this node
        /// its parent, taking it away from any former parent first.
        /// </summary>
        public void AddChild(ISObject child, int index = -1)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            if (child.Parent != null)
            {
                child.Parent.RemoveChild(child);
            }

            if (index < 0 || index > this.children.Count)
            {
                this.children.Add(child);
            }
            else
            {
                this.children.Insert(index, child);
            }

            child.parent = this;
        }

        /// <summary>
        /// Removes a child; returns false when it is not a child of this node.
        /// </summary>
        public bool RemoveChild(ISObject child)
        {
            if (child == null || !this.children.Remove(child))
            {
                return false;
            }

            child.parent = null;
            return true;
        }

        /// <summary>
        /// Copies every serialized field of source (same type) into this node, except the
        /// children, so that a node changed elsewhere is updated in place and references to it
        /// stay valid.
        /// </summary>
        public virtual void Update(ISObject source)
        {
            if (source == null || source == this)
            {
                return;
            }

            if (source.GetType() != this.GetType())
            {
                throw new ArgumentException("A node can only be updated from a node of the same type.", "source");
            }

            for (Type type = this.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || (type == typeof(ISObject) && field.Name == "children"))
                    {
                        continue;
                    }

                    field.SetValue(this, field.GetValue(source));
                }
            }
        }

        /// <summary>
        /// Makes a deep copy of this node and its subtree. The copy has no parent.
        /// </summary>
        internal ISObject DeepCopy()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                return (ISObject)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Sets the parent pointer of a detached copy, without making it a child.
        /// </summary>
        internal void SetDetachedParent(ISObject detachedParent)
        {
            this.parent = detachedParent;
        }

        /// <summary>
        /// True when ancestor is above this node: its parent when immediateOnly is set, any node
        /// of its parent chain otherwise.
        /// </summary>
        public bool HasParent(ISObject ancestor, bool immediateOnly = false)
        {
            if (ancestor == null)
            {
                return false;
            }

            if (immediateOnly)
            {
                return this.Parent == ancestor;
            }

            for (ISObject node = this.Parent; node != null; node = node.Parent)
            {
                if (node == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when this node lies somewhere beneath obj.
        /// </summary>
        public bool IsChildOf(ISObject obj)
        {
            return this.HasParent(obj, false);
        }

        /// <summary>
        /// The nearest node of type T above this one, or null.
        /// </summary>
        public T FindParent<T>() where T : ISObject
        {
            for (ISObject node = this.Parent; node != null; node = node.Parent)
            {
                T found = node as T;
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The first node of type T among the children (and, when recursive, their descendants,
        /// depth first) whose name equals name, or matches it as a regular expression when regex
        /// is set. Names are compared without regard to case.
        /// </summary>
        public T FindChild<T>(string name, bool recursive, bool regex = false) where T : ISObject
        {
            Regex pattern = regex ? new Regex(name, RegexOptions.IgnoreCase) : null;
            return this.FindChild<T>(name, pattern, recursive);
        }

        /// <summary>
        /// The search behind <see cref="FindChild{T}(string, bool, bool)"/>.
        /// </summary>
        private T FindChild<T>(string name, Regex pattern, bool recursive) where T : ISObject
        {
            foreach (ISObject child in this.children)
            {
                T found = child as T;
                if (found != null)
                {
                    string childName = child.Name ?? string.Empty;
                    bool match = pattern != null ? pattern.IsMatch(childName) : string.Equals(childName, name, StringComparison.OrdinalIgnoreCase);
                    if (match)
                    {
                        return found;
                    }
                }

                if (recursive)
                {
                    found = child.FindChild<T>(name, pattern, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The direct child of type T with the given name (case-insensitive), or null.
        /// </summary>
        public T GetChild<T>(string name) where T : ISObject
        {
            return this.FindChild<T>(name, null, false);
        }

        /// <summary>
        /// True when this node is a folder that holds nodes of type T (overridden by placeholders).
        /// </summary>
        public virtual bool IsPlaceholder<T>() where T : ISObject
        {
            return false;
        }

        /// <summary>
        /// True when dragged may be moved or copied into this node: not into itself or its own
        /// subtree, and only into a node of the kind that holds it now.
        /// </summary>
        public virtual bool CanDrop(ISObject dragged)
        {
            if (dragged == null || dragged == this || this.HasParent(dragged) || dragged.Parent == null)
            {
                return false;
            }

            return dragged.Parent.GetType() == this.GetType();
        }

        /// <summary>
        /// True when dropping this node on dropTarget can auto-create children for it.
        /// </summary>
        public virtual bool CanAutoCreateChildFor(ISObject dropTarget)
        {
            return false;
        }

        /// <summary>
        /// Collects the points (and text labels) that a reprogram of this node would change.
        /// The base node has none of its own and passes the call to its children when asked.
        /// </summary>
        public virtual void GetReprogramData(List<ISObject> points, List<string> textLabels, bool includeChildren)
        {
            if (includeChildren)
            {
                foreach (ISObject child in this.children)
                {
                    child.GetReprogramData(points, textLabels, true);
                }
            }
        }

        /// <summary>
        /// Names of the node's custom actions, or null when it has none.
        /// </summary>
        public virtual List<string> CustomActions()
        {
            return null;
        }

        /// <summary>
        /// The choices for a property edited in a combo box: for a node-typed property, "(None)"
        /// and every node of that type in the project; for an enum, its values.
        /// </summary>
        public virtual void GetComboValues(PropertyInfo prop, UIStringTable strings, out List<ComboItem> items)
        {
            items = new List<ComboItem>();
            if (prop == null)
            {
                return;
            }

            Type type = prop.PropertyType;
            if (typeof(ISObject).IsAssignableFrom(type))
            {
                items.Add(new ComboItem("(None)", null));
                ISProject project = this.Project;
                if (project != null)
                {
                    AddComboNodes(project, type, items);
                }
            }
            else if (type.IsEnum)
            {
                foreach (object value in Enum.GetValues(type))
                {
                    items.Add(new ComboItem(value.ToString(), value));
                }
            }
        }

        /// <summary>
        /// Adds every node of the given type under start, depth first.
        /// </summary>
        private static void AddComboNodes(ISObject start, Type type, List<ComboItem> items)
        {
            foreach (ISObject child in start.children)
            {
                if (type.IsInstanceOfType(child))
                {
                    items.Add(new ComboItem(child.Name, child));
                }

                AddComboNodes(child, type, items);
            }
        }

        /// <summary>
        /// Checks the node (an edited clone) before it is saved; an empty list means it is
        /// valid. The name must not be empty nor taken by a sibling (names are compared without
        /// regard to case), since a node is found by its path of names.
        /// </summary>
        public virtual List<ValidationError> Validate()
        {
            List<ValidationError> errors = new List<ValidationError>();
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                errors.Add(new ValidationError("The name cannot be empty."));
            }
            else if (this.Parent != null)
            {
                foreach (ISObject sibling in this.Parent.children)
                {
                    if (sibling.ID != this.ID && string.Equals(sibling.Name, this.Name.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        errors.Add(new ValidationError(string.Format("{0} already holds a node named \"{1}\".", this.Parent.Name, sibling.Name)));
                        break;
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Text shown for the node as a label: its name.
        /// </summary>
        public virtual string GetLabel()
        {
            return this.Name;
        }

        /// <summary>
        /// The node of type T with the given ID in this node's project, or null (0 is no node).
        /// For properties that refer to other nodes by ID.
        /// </summary>
        protected T ResolveNode<T>(uint id) where T : ISObject
        {
            if (id == 0)
            {
                return null;
            }

            ISProject project = this.Project;
            return project != null ? project.FindNode<T>(id) : null;
        }

        /// <summary>
        /// The node's name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Points the children back at this node after deserialization.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (this.children == null)
            {
                this.children = new List<ISObject>();
            }

            foreach (ISObject child in this.children)
            {
                child.parent = this;
            }
        }
    }
}
