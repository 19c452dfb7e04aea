using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// One action of a screen object state: what to do and to which object.
    /// </summary>
    [Serializable]
    public class ActionItem
    {
        /// <summary>
        /// The node that resolves Target.
        /// </summary>
        [NonSerialized]
        private ISObject owner;

        private NodeLink<ISObject> target;
        /// <summary>
        /// Creates an empty action.
        /// </summary>
        public ActionItem()
        {
            this.Action = ActionType.ATNone;
        }

        /// <summary>
        /// What the action does.
        /// </summary>
        public ActionType Action { get; set; }

        /// <summary>
        /// The object the action works on, or null.
        /// </summary>
        public ISObject Target
        {
            get { return this.target.Get(this.owner); }
            set { this.target.Set(value); }
        }

        /// <summary>
        /// The node whose project resolves Target (the screen object of the state).
        /// </summary>
        internal ISObject Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        /// <summary>
        /// An extra value for the action (text, level, ...), or null.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// True for a row that does nothing.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.Action == ActionType.ATNone; }
        }

        /// <summary>
        /// A copy of this action that shares the target.
        /// </summary>
        internal ActionItem Copy()
        {
            return (ActionItem)this.MemberwiseClone();
        }
    }
}
