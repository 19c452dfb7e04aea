using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks the server to give a node and every node under it that has a user level a new one.
    /// </summary>
    [Serializable]
    public class ReplaceAllUserLevelsMessage : MessageBase
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        public ReplaceAllUserLevelsMessage()
            : base(eMessageType.mtReplaceAllUserLevels)
        {
        }

        /// <summary>
        /// The top node
        /// </summary>
        public uint RootID { get; set; }

        /// <summary>
        /// The new user level; 0 for none
        /// </summary>
        public uint UserLevelID { get; set; }
    }
}
