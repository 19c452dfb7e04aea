using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A comm method of a driver (how it reaches its panels).
    /// </summary>
    [Serializable]
    public class ISCommMethod : ISObject
    {
        /// <summary>
        /// True once the comm method's settings are complete.
        /// </summary>
        public bool Configured { get; set; }
    }
}
