using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// The actions of a state: one list per trigger, indexed as the editor's action types
    /// (0 Mouse Down, 1 Mouse Up, 2 Active, 3 Inactive, 4 Mouse Enter, 5 Mouse Leave).
    /// </summary>
    [Serializable]
    public class ActionArrays : List<List<ActionItem>>
    {
        /// <summary>
        /// The number of triggers, and so of lists.
        /// </summary>
        public const int TriggerCount = 6;

        /// <summary>
        /// Creates one empty list per trigger.
        /// </summary>
        public ActionArrays()
        {
            for (int index = 0; index < TriggerCount; index++)
            {
                this.Add(new List<ActionItem>());
            }
        }

        /// <summary>
        /// Pads every list with empty actions up to count entries, for editing.
        /// </summary>
        public void SetActionCount(int count)
        {
            foreach (List<ActionItem> array in this)
            {
                while (array.Count < count)
                {
                    array.Add(new ActionItem());
                }
            }
        }

        /// <summary>
        /// Removes the empty actions from every list.
        /// </summary>
        public void RemoveEmpty()
        {
            foreach (List<ActionItem> array in this)
            {
                array.RemoveAll(item => item == null || item.IsEmpty);
            }
        }

        /// <summary>
        /// A copy with new lists and new action items, so edits do not reach this one.
        /// </summary>
        public ActionArrays Clone()
        {
            ActionArrays copy = new ActionArrays();
            copy.Clear();
            foreach (List<ActionItem> array in this)
            {
                List<ActionItem> arrayCopy = new List<ActionItem>();
                foreach (ActionItem item in array)
                {
                    arrayCopy.Add(item == null ? null : item.Copy());
                }

                copy.Add(arrayCopy);
            }

            return copy;
        }

        /// <summary>
        /// Sets the node whose project resolves the targets of every action.
        /// </summary>
        internal void SetOwner(ISObject owner)
        {
            foreach (List<ActionItem> array in this)
            {
                if (array == null)
                {
                    continue;
                }

                foreach (ActionItem item in array)
                {
                    if (item != null)
                    {
                        item.Owner = owner;
                    }
                }
            }
        }
    }
}
