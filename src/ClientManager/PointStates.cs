using System;
using System.Collections.Generic;
using System.Globalization;
using CaldaVan.ISTree;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// Which nodes (points, panels) are high, and the states of the screen objects that follow
    /// them. The session and the server keep one each and apply every state notice to it.
    /// </summary>
    /// <remarks>
    /// A node is high after a state notice that set it (high, online) and low otherwise. A screen
    /// object shows the first of its states 1, 2, ... whose ActiveExpression holds, else state 0.
    /// An expression is read left to right: each term compares its target's value (1 when high,
    /// 0 when low) with its Value ("1", "0", "high", "low", "true", "false"; none: high) by its
    /// Operator (=, &lt;&gt;, &lt;, &gt;, &lt;=, &gt;=; none: =), and is joined to the terms
    /// before it by its Conjunction (AND, OR; none: AND). A state without terms never holds.
    /// </remarks>
    public class PointStates
    {
        /// <summary>
        /// IDs of the nodes that are high.
        /// </summary>
        private readonly HashSet<uint> high;

        /// <summary>
        /// Creates the states with the given nodes high (none when null).
        /// </summary>
        public PointStates(IEnumerable<uint> highNodes)
        {
            this.high = highNodes == null ? new HashSet<uint>() : new HashSet<uint>(highNodes);
        }

        /// <summary>
        /// The nodes that are high now.
        /// </summary>
        public List<uint> HighNodes
        {
            get
            {
                lock (this.high)
                {
                    return new List<uint>(this.high);
                }
            }
        }

        /// <summary>
        /// Whether a node is high.
        /// </summary>
        public bool IsHigh(uint nodeID)
        {
            lock (this.high)
            {
                return this.high.Contains(nodeID);
            }
        }

        /// <summary>
        /// Records a node going high or low and gives every screen object under root the state
        /// that follows; returns the objects whose state changed.
        /// </summary>
        public List<ISScreenObject> Set(ISObject root, uint nodeID, bool isHigh)
        {
            lock (this.high)
            {
                if (isHigh)
                    this.high.Add(nodeID);
                else
                    this.high.Remove(nodeID);
            }
            var changed = new List<ISScreenObject>();
            this.Apply(root, changed);
            return changed;
        }

        /// <summary>
        /// Gives every screen object under root the state that follows from the nodes' states,
        /// adding to changed the objects whose state changed.
        /// </summary>
        public void Apply(ISObject root, List<ISScreenObject> changed)
        {
            if (root == null)
                return;
            foreach (ISObject child in root)
            {
                ISScreenObject screenObject = child as ISScreenObject;
                if (screenObject != null && screenObject.States != null && screenObject.States.Count > 1)
                {
                    int state = this.GetState(screenObject);
                    if (state != screenObject.CurrentState)
                    {
                        screenObject.CurrentState = state;
                        changed.Add(screenObject);
                    }
                }
                this.Apply(child, changed);
            }
        }

        /// <summary>
        /// The state a screen object shows: the first state after state 0 whose expression holds,
        /// else 0.
        /// </summary>
        public int GetState(ISScreenObject screenObject)
        {
            for (int index = 1; index < screenObject.States.Count; index++)
            {
                ObjectState state = screenObject.States[index];
                if (state != null && this.Holds(state.ActiveExpression))
                    return index;
            }
            return 0;
        }

        /// <summary>
        /// Whether an expression holds; an empty one does not.
        /// </summary>
        private bool Holds(List<Expression> expression)
        {
            if (expression == null || expression.Count == 0)
                return false;
            bool result = true;
            for (int index = 0; index < expression.Count; index++)
            {
                Expression term = expression[index];
                bool value = term != null && this.Compare(term);
                string conjunction = term == null || term.Conjunction == null ? string.Empty : term.Conjunction.Trim();
                if (index == 0)
                    result = value;
                else if (string.Equals(conjunction, "OR", StringComparison.OrdinalIgnoreCase))
                    result = result || value;
                else
                    result = result && value;
            }
            return result;
        }

        /// <summary>
        /// Whether one term holds: its target's value compared with its value.
        /// </summary>
        private bool Compare(Expression term)
        {
            ISObject target = term.Target;
            double wanted;
            if (target == null || !TryParseValue(term.Value, out wanted))
                return false;
            double actual = this.IsHigh(target.ID) ? 1 : 0;
            switch ((term.Operator ?? string.Empty).Trim())
            {
                case "":
                case "=":
                case "==":
                    return actual == wanted;
                case "<>":
                case "!=":
                    return actual != wanted;
                case "<":
                    return actual < wanted;
                case ">":
                    return actual > wanted;
                case "<=":
                    return actual <= wanted;
                case ">=":
                    return actual >= wanted;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads a term's value: a number, or high/true/on (1), low/false/off (0); none is 1.
        /// </summary>
        private static bool TryParseValue(string text, out double value)
        {
            string word = (text ?? string.Empty).Trim().ToLowerInvariant();
            switch (word)
            {
                case "":
                case "high":
                case "true":
                case "on":
                    value = 1;
                    return true;
                case "low":
                case "false":
                case "off":
                    value = 0;
                    return true;
                default:
                    return double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
        }
    }
}
