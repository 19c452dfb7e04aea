using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A sound file of the project (its content is played from the server on demand).
    /// </summary>
    [Serializable]
    public class ISSound : ISObject
    {
    }
}
