using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A sound is to be played
    /// </summary>
    public class SoundArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a sound
        /// </summary>
        public SoundArgs(uint soundID)
        {
            this.SoundID = soundID;
        }

        /// <summary>
        /// ID of the sound node
        /// </summary>
        public uint SoundID { get; set; }
    }
}
