namespace CaldaVan.ISTree
{
    /// <summary>
    /// Kind of an RTU: an ordinary panel or one of the special ones.
    /// </summary>
    public enum SpecialRTUType
    {
        /// <summary>An ordinary panel, driven by a driver.</summary>
        NORMAL_RTU,
    }
}
