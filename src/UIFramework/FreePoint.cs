namespace CaldaVan.UIFramework
{
    /// <summary>
    /// A point with settable X and Y, so a grid can bind to and edit it.
    /// </summary>
    public class FreePoint
    {
        /// <summary>
        /// Creates the point (0, 0).
        /// </summary>
        public FreePoint()
        {
        }

        /// <summary>
        /// Creates a point with the coordinates of a WPF point.
        /// </summary>
        public FreePoint(System.Windows.Point point)
        {
            this.X = point.X;
            this.Y = point.Y;
        }

        /// <summary>
        /// The horizontal coordinate.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// The vertical coordinate.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Converts the point back to a WPF point.
        /// </summary>
        public static explicit operator System.Windows.Point(FreePoint point)
        {
            return new System.Windows.Point(point.X, point.Y);
        }
    }
}
