namespace CaldaVan.ISTree
{
    /// <summary>
    /// The dash pattern of a poly object's line, in the order of the editor's Line Style list.
    /// </summary>
    public enum PolyLineStyle : byte
    {
        /// <summary>A continuous line.</summary>
        Solid = 0,

        /// <summary>Dashes.</summary>
        Dash = 1,

        /// <summary>Dots.</summary>
        Dot = 2,

        /// <summary>Dash, dot.</summary>
        DashDot = 3,

        /// <summary>Dash, dot, dot.</summary>
        DashDotDot = 4,
    }
}
