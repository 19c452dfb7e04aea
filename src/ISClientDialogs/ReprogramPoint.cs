using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// A point that a reprogram would change.
    /// </summary>
    public class ReprogramPoint
    {
        /// <summary>
        /// Creates the entry for a point.
        /// </summary>
        public ReprogramPoint(ISObject point)
        {
            this.Point = point;
        }

        /// <summary>
        /// The point.
        /// </summary>
        public ISObject Point { get; private set; }

        /// <summary>
        /// Shows the point's full name.
        /// </summary>
        public override string ToString()
        {
            return this.Point.ValueName;
        }
    }
}
