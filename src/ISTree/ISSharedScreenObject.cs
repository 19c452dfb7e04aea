using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A group of screen objects drawn once and shown on several screens through links
    /// (ISSharedScreenObjectLink). Its children are placed relative to the link.
    /// </summary>
    [Serializable]
    public class ISSharedScreenObject : ISScreen
    {
        /// <summary>
        /// Creates a 200 x 100 shared object.
        /// </summary>
        public ISSharedScreenObject()
        {
            this.Width = 200;
            this.Height = 100;
        }

        /// <summary>
        /// True to leave the background unpainted.
        /// </summary>
        public bool InvisibleBackground { get; set; }
    }
}
