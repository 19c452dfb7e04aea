using System;
using System.Windows;
using System.Windows.Media;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A font description: family, style, weight, stretch, size and decorations.
    /// </summary>
    [Serializable]
    public class TextFormat
    {
        /// <summary>
        /// Creates a font description.
        /// </summary>
        public TextFormat(string family, FontStyle style, FontWeight weight, FontStretch stretch, double size, bool strikeout, bool underline)
        {
            this.Family = new FontFamily(family);
            this.Style = style;
            this.Weight = weight;
            this.Stretch = stretch;
            this.Size = size;
            this.Strikeout = strikeout;
            this.Underline = underline;
        }

        /// <summary>
        /// The font family.
        /// </summary>
        public FontFamily Family { get; set; }

        /// <summary>
        /// Normal or oblique.
        /// </summary>
        public FontStyle Style { get; set; }

        /// <summary>
        /// Normal or bold.
        /// </summary>
        public FontWeight Weight { get; set; }

        /// <summary>
        /// How condensed or expanded the font is.
        /// </summary>
        public FontStretch Stretch { get; set; }

        /// <summary>
        /// The size in points.
        /// </summary>
        public double Size { get; set; }

        /// <summary>
        /// Whether the text is struck out.
        /// </summary>
        public bool Strikeout { get; set; }

        /// <summary>
        /// Whether the text is underlined.
        /// </summary>
        public bool Underline { get; set; }
    }
}
