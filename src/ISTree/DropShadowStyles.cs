namespace CaldaVan.ISTree
{
    /// <summary>
    /// The direction in which a label's drop shadow is offset.
    /// </summary>
    public enum DropShadowStyles : byte
    {
        /// <summary>Up and to the left.</summary>
        LeftUp = 0,

        /// <summary>Up and to the right.</summary>
        RightUp = 1,

        /// <summary>Down and to the left.</summary>
        LeftDown = 2,

        /// <summary>Down and to the right.</summary>
        RightDown = 3,
    }
}
