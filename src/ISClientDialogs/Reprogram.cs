using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;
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
            this.TargetID = target.ID;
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
        /// The node reprogrammed, by ID.
        /// </summary>
        [Browsable(false)]
        public uint TargetID { get; private set; }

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

        /// <summary>
        /// Confirms the review (the properties form's OK): the server reprograms the points.
        /// </summary>
        public void Apply(SessionInfo session)
        {
            session.SendMessage(new ReprogramMessage { NodeID = this.TargetID, IncludeChildren = this.IncludeChildren });
        }
    }
}
