namespace CaldaVan.ISTree
{
    /// <summary>
    /// Values of ObjectState.HatchStyle, a byte that is the index in the effects dialog's hatch
    /// list: ISNone (no hatch) first, then each GDI+ HatchStyle at its value plus one.
    /// </summary>
    public static class HatchStyles
    {
        /// <summary>
        /// No hatch.
        /// </summary>
        public const byte ISNone = 0;
    }
}
