namespace CaldaVan.ISTree
{
    /// <summary>
    /// The shape of a screen object. Values 0-15 are box shapes (a position and a size), in the
    /// order of the editor's Frame Style list; 16 and 17 are point-list shapes. Some names are
    /// older aliases of the same value.
    /// </summary>
    public enum ScreenObjectStyle : byte
    {
        /// <summary>No frame and no background.</summary>
        None = 0,

        /// <summary>Alias of None: nothing is painted.</summary>
        Invisible = 0,

        /// <summary>A rectangle with a 3D bevelled border and no interior.</summary>
        Frame = 1,

        /// <summary>Alias of Frame.</summary>
        Raised = 1,

        /// <summary>Alias of Frame: drawn along a rectangular path.</summary>
        Line = 1,

        /// <summary>A rectangle with outside, middle and inside borders.</summary>
        Rectangle = 2,

        /// <summary>Alias of Rectangle.</summary>
        Flat = 2,

        /// <summary>A rectangle with rounded corners.</summary>
        RoundRect = 3,

        /// <summary>An ellipse filling the box.</summary>
        Ellipse = 4,

        /// <summary>A triangle pointing up.</summary>
        Triangle = 5,

        /// <summary>A diamond.</summary>
        Diamond = 6,

        /// <summary>A pentagon.</summary>
        Pentagon = 7,

        /// <summary>A hexagon.</summary>
        Hexagon = 8,

        /// <summary>An octagon.</summary>
        Octagon = 9,

        /// <summary>An arrow pointing right.</summary>
        RightArrow = 10,

        /// <summary>A four-pointed star.</summary>
        Star = 11,

        /// <summary>A five-pointed star.</summary>
        Star5 = 12,

        /// <summary>A cube in cross section.</summary>
        Xsection = 13,

        /// <summary>A cylinder.</summary>
        Can = 14,

        /// <summary>A circle with a slash (bullseye).</summary>
        Bullseye = 15,

        /// <summary>An open chain of lines through the object's points.</summary>
        Polyline = 16,

        /// <summary>
        /// Alias of Polyline: a line (such as a fence) along which alarm locations are marked.
        /// </summary>
        AlarmLocations = 16,

        /// <summary>A closed shape through the object's points.</summary>
        Polygon = 17,
    }
}
