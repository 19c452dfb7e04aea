using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A group of holidays; its children are the holidays.
    /// </summary>
    [Serializable]
    public class ISHolidayGroup : ISObject
    {
    }
}
