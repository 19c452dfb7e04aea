using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An image file of the project (its content is loaded from the server on demand).
    /// </summary>
    [Serializable]
    public class ISImage : ISObject
    {
    }
}
