namespace CaldaVan.ISTree
{
    /// <summary>
    /// The direction of a gradient fill, in the order of the effects dialog's list. A Reversed
    /// style is the tri-band variant: the second colour in the middle, the first at both ends.
    /// </summary>
    public enum GradientStyles : byte
    {
        /// <summary>Left to right.</summary>
        Horizontal = 0,

        /// <summary>Left to right, tri-band.</summary>
        HorizontalReversed = 1,

        /// <summary>Top to bottom.</summary>
        Vertical = 2,

        /// <summary>Top to bottom, tri-band.</summary>
        VerticalReversed = 3,

        /// <summary>Along the forward diagonal.</summary>
        ForwardDiagonal = 4,

        /// <summary>Along the forward diagonal, tri-band.</summary>
        ForwardDiagonalReversed = 5,

        /// <summary>Along the backward diagonal.</summary>
        BackwardDiagonal = 6,

        /// <summary>Along the backward diagonal, tri-band.</summary>
        BackwardDiagonalReversed = 7,

        /// <summary>From the centre outwards.</summary>
        HalfRainbow = 8,
    }
}
