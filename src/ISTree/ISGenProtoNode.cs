using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A node of the generic protocol driver (a camera preset, for example).
    /// </summary>
    [Serializable]
    public class ISGenProtoNode : ISObject
    {
    }
}
