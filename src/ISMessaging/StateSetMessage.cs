using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// A point changed state (limit, force or shunt).
    /// </summary>
    [Serializable]
    public class StateSetMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty state message.
        /// </summary>
        public StateSetMessage()
            : base(eMessageType.mtStateSet)
        {
        }

        /// <summary>
        /// What kind of state changed.
        /// </summary>
        public enum StateType
        {
            /// <summary>The point's input went high or low.</summary>
            Limit,

            /// <summary>The point was forced or the force cleared.</summary>
            Force,

            /// <summary>The point was shunted or the shunt cleared.</summary>
            Shunt,
        }

        /// <summary>
        /// When the change happened (UTC).
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// The ID of the I/O point node.
        /// </summary>
        public uint PointId { get; set; }

        /// <summary>
        /// The new state: high, forced or shunted when true.
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// The kind of change.
        /// </summary>
        public StateType SetType { get; set; }
    }
}
