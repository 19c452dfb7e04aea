using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A site of the system layout; its children are areas.
    /// </summary>
    [Serializable]
    public class ISSite : ISObject
    {
    }
}
