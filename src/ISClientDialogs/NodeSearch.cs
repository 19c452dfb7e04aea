using System;
using System.Collections.Generic;
using System.Reflection;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Walks the project tree for the dialogs: nodes of a type, descendants, and the nodes that a
    /// node's properties refer to.
    /// </summary>
    internal static class NodeSearch
    {
        /// <summary>
        /// Properties that hold the tree's own structure, not references.
        /// </summary>
        private static readonly HashSet<string> StructuralProperties = new HashSet<string> { "Parent", "Project", "Children", "InternalList", "RTUParent", "ScreenParent" };

        /// <summary>
        /// Every node under start (not start itself), depth first.
        /// </summary>
        public static IEnumerable<ISObject> Descendants(ISObject start)
        {
            foreach (ISObject child in start)
            {
                yield return child;
                foreach (ISObject descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Every node of type T under start.
        /// </summary>
        public static List<T> FindAll<T>(ISObject start) where T : ISObject
        {
            List<T> found = new List<T>();
            if (start != null)
            {
                foreach (ISObject node in Descendants(start))
                {
                    if (node is T)
                        found.Add((T)node);
                }
            }

            return found;
        }

        /// <summary>
        /// The nodes that the public properties of a node refer to (single nodes and lists of
        /// nodes), leaving out the tree structure and the node's own ancestors.
        /// </summary>
        public static List<ISObject> ReferencesOf(ISObject node)
        {
            List<ISObject> references = new List<ISObject>();
            foreach (PropertyInfo property in node.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (StructuralProperties.Contains(property.Name) || property.GetIndexParameters().Length > 0)
                    continue;

                bool single = typeof(ISObject).IsAssignableFrom(property.PropertyType);
                if (!single && !typeof(IEnumerable<ISObject>).IsAssignableFrom(property.PropertyType))
                    continue;

                object value;
                try
                {
                    value = property.GetValue(node, null);
                }
                catch (TargetInvocationException)
                {
                    continue;
                }

                IEnumerable<ISObject> values = single ? new[] { value as ISObject } : value as IEnumerable<ISObject>;
                if (values == null)
                    continue;

                foreach (ISObject referenced in values)
                {
                    if (referenced != null && referenced != node && !node.HasParent(referenced) && !references.Contains(referenced))
                        references.Add(referenced);
                }
            }

            return references;
        }

        /// <summary>
        /// The node, and its descendants when includeChildren is set.
        /// </summary>
        public static List<ISObject> Scope(ISObject node, bool includeChildren)
        {
            List<ISObject> scope = new List<ISObject> { node };
            if (includeChildren)
                scope.AddRange(Descendants(node));
            return scope;
        }
    }
}
