// Stand-in for WPF's PresentationFramework assembly, which Mono lacks: the alignment enums that the
// tree model uses, with WPF's values. Enums serialize as their values inside tree nodes.
namespace System.Windows
{
    /// <summary>
    /// Horizontal placement of content in its box.
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>Aligned to the left edge.</summary>
        Left = 0,

        /// <summary>Centred.</summary>
        Center = 1,

        /// <summary>Aligned to the right edge.</summary>
        Right = 2,

        /// <summary>Stretched across the box.</summary>
        Stretch = 3,
    }

    /// <summary>
    /// Vertical placement of content in its box.
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>Aligned to the top edge.</summary>
        Top = 0,

        /// <summary>Centred.</summary>
        Center = 1,

        /// <summary>Aligned to the bottom edge.</summary>
        Bottom = 2,

        /// <summary>Stretched across the box.</summary>
        Stretch = 3,
    }
}
