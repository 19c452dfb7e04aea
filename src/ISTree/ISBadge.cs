using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A badge design; its children are the layouts of its sides (ISBadgeLayout).
    /// </summary>
    [Serializable]
    public class ISBadge : ISObject
    {
    }
}
