using System;
using CaldaVan.ISTree;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks a client to carry out an operator action (an alarm queue action).
    /// </summary>
    [Serializable]
    public class ExecuteActionMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ExecuteActionMessage()
            : base(eMessageType.mtExecuteAction)
        {
        }

        /// <summary>
        /// The action
        /// </summary>
        public ActionType Action { get; set; }

        /// <summary>
        /// The target node (UInt32.MaxValue when none)
        /// </summary>
        public uint TargetID { get; set; }
    }
}
