using System.ComponentModel;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Summary of the alarm points under a node, for its alarm queue settings.
    /// </summary>
    public class AlarmQueueSummary
    {
        /// <summary>
        /// Creates the summary of the node's I/O points.
        /// </summary>
        public AlarmQueueSummary(SessionInfo session, ISObject target)
        {
            this.Target = target.ValueName;
            this.Points = NodeSearch.FindAll<ISIOPoint>(target).Count;
        }

        /// <summary>
        /// The node, by full name.
        /// </summary>
        [Description("The node whose alarm points are summarised.")]
        public string Target { get; private set; }

        /// <summary>
        /// The number of I/O points under the node.
        /// </summary>
        [DisplayName("I/O Points"), Description("The number of I/O points under the node.")]
        public int Points { get; private set; }
    }
}
