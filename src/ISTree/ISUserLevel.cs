using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A user level (a level of rights that objects and access sets may require).
    /// </summary>
    [Serializable]
    public class ISUserLevel : ISObject
    {
    }
}
