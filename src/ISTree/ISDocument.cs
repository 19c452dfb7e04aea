using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A document file (PDF) of the documentation folder.
    /// </summary>
    [Serializable]
    public class ISDocument : ISObject
    {
    }
}
