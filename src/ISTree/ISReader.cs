using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A card reader: a point of an access panel that reports card reads.
    /// </summary>
    [Serializable]
    public class ISReader : ISIOPoint
    {
    }
}
