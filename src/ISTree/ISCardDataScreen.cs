using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen laid out with database field controls, shown as a page of the tokens tab.
    /// </summary>
    [Serializable]
    public class ISCardDataScreen : ISScreen
    {
    }
}
