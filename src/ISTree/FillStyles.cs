namespace CaldaVan.ISTree
{
    /// <summary>
    /// How the interior of a screen object state is painted.
    /// </summary>
    public enum FillStyles : byte
    {
        /// <summary>No fill.</summary>
        None = 0,

        /// <summary>The interior colour.</summary>
        Solid = 1,

        /// <summary>A gradient from the interior colour to the gradient colour.</summary>
        Gradient = 2,

        /// <summary>A tiled texture image.</summary>
        Texture = 3,

        /// <summary>Alias of Texture.</summary>
        Image = 3,
    }
}
