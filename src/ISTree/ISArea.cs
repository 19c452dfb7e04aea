using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An area of a site; its children are RTUs.
    /// </summary>
    [Serializable]
    public class ISArea : ISObject
    {
    }
}
