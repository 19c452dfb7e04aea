using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// One term of a state's activation condition: an object, a comparison and a value, joined to
    /// the previous term by a conjunction.
    /// </summary>
    [Serializable]
    public class Expression
    {
        /// <summary>
        /// The node that resolves Target.
        /// </summary>
        [NonSerialized]
        private ISObject owner;

        private NodeLink<ISObject> target;
        /// <summary>
        /// Creates an empty term.
        /// </summary>
        public Expression()
        {
        }

        /// <summary>
        /// Creates a copy of another term.
        /// </summary>
        public Expression(Expression source)
        {
            this.owner = source.owner;
            this.Conjunction = source.Conjunction;
            this.Target = source.Target;
            this.Operator = source.Operator;
            this.Value = source.Value;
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
        /// How this term joins the previous one ("AND", "OR"); empty for the first term.
        /// </summary>
        public string Conjunction { get; set; }

        /// <summary>
        /// The object whose value or state is tested.
        /// </summary>
        public ISObject Target
        {
            get { return this.target.Get(this.owner); }
            set { this.target.Set(value); }
        }

        /// <summary>
        /// The comparison ("=", "&lt;&gt;", "&lt;", "&gt;", ...).
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// The value the target is compared with.
        /// </summary>
        public string Value { get; set; }
    }
}
