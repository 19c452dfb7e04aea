namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Where a grid control places its Add and Delete buttons.
    /// </summary>
    public enum ButtonPosition
    {
        /// <summary>Below the grid, aligned to the right.</summary>
        BelowRightMost,

        /// <summary>Below the grid, aligned to the left.</summary>
        BelowLeftMost
    }
}
