using System;
using Color = System.Windows.Media.Color;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A drawn screen: a background of a given size and, as children, the screen objects drawn on
    /// it.
    /// </summary>
    [Serializable]
    public class ISScreen : ISObject
    {
        /// <summary>
        /// Creates a 1024 x 768 screen with a light grey background.
        /// </summary>
        public ISScreen()
        {
            this.Width = 1024;
            this.Height = 768;
            this.BackgroundColor = Color.FromRgb(240, 240, 240);
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// The colour behind the screen objects.
        /// </summary>
        public Color BackgroundColor { get; set; }
    }
}
