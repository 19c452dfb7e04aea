using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// One side of a badge: a screen the size of the card, printed with the token's data.
    /// </summary>
    [Serializable]
    public class ISBadgeLayout : ISScreen
    {
        /// <summary>
        /// Creates a layout the size of a portrait ID card at 100 dpi.
        /// </summary>
        public ISBadgeLayout()
        {
            this.Width = 213;
            this.Height = 338;
            this.BackgroundColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
        }
    }
}
