using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// Another screen is to be shown
    /// </summary>
    public class ScreenChangeArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a screen
        /// </summary>
        public ScreenChangeArgs(uint screenID, ChangeType changeType)
        {
            this.ScreenID = screenID;
            this.ChangeType = changeType;
        }

        /// <summary>
        /// ID of the screen
        /// </summary>
        public uint ScreenID { get; set; }

        /// <summary>
        /// How the change came about
        /// </summary>
        public ChangeType ChangeType { get; set; }
    }
}
