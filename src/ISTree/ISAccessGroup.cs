using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An access group (a named set of access entries).
    /// </summary>
    [Serializable]
    public class ISAccessGroup : ISObject
    {
    }
}
