using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A camera of the generic protocol driver; it sits in an area like any other RTU.
    /// </summary>
    [Serializable]
    public class ISGenProtoCamera : ISRTU
    {
    }
}
