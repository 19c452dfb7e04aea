using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// How a column takes part in a database update.
    /// </summary>
    [Flags]
    public enum UpdateFlags
    {
        /// <summary>A plain column.</summary>
        None = 0,
    }
}
