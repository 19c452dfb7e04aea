using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A database the server works with; below it are its tables (<see cref="ISDBTable"/>),
    /// possibly in folders.
    /// </summary>
    [Serializable]
    public class ISDatabase : ISObject
    {
    }
}
