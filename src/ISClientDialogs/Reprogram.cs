using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Lists, for review, the points and text labels that reprogramming a node would change.
    /// </summary>
    public class Reprogram
    {
        /// <summary>
        /// Creates the empty review for a node (with its descendants when includeChildren is
        /// set); the caller fills the lists.
        /// </summary>
        public Reprogram(ISObject target, bool includeChildren)
        {
            this.Target = target.ValueName;
            this.IncludeChildren = includeChildren;
            this.ReprogramPoints = new List<ReprogramPoint>();
            this.ReprogramLabels = new List<ReprogramText>();
        }

        /// <summary>
        /// The node reprogrammed, by full name.
        /// </summary>
        [Description("The node reprogrammed.")]
        public string Target { get; private set; }

        /// <summary>
        /// Whether the node's descendants are reprogrammed too.
        /// </summary>
        [DisplayName("Include Children"), Description("Whether the node's descendants are reprogrammed too.")]
        public bool IncludeChildren { get; private set; }

        /// <summary>
        /// The points that would change.
        /// </summary>
        [Browsable(false)]
        public IList<ReprogramPoint> ReprogramPoints { get; private set; }

        /// <summary>
        /// The text labels that would change.
        /// </summary>
        [Browsable(false)]
        public IList<ReprogramText> ReprogramLabels { get; private set; }

        /// <summary>
        /// The points that would change, by full name.
        /// </summary>
        [Description("The points that would change.")]
        public string[] Points
        {
            get { return this.ReprogramPoints.Select(point => point.ToString()).ToArray(); }
        }

        /// <summary>
        /// The text labels that would change.
        /// </summary>
        [Description("The text labels that would change.")]
        public string[] Labels
        {
            get { return this.ReprogramLabels.Select(label => label.Text).ToArray(); }
        }
    }
}
