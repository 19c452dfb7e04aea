// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

using System.Collections;
using System.Collections.Generic;

namespace WIA
{
    /// <summary>
    /// The properties of a device.
    /// </summary>
    public class Properties : IEnumerable
    {
        /// <summary>
        /// The properties in order.
        /// </summary>
        private readonly List<Property> items;

        /// <summary>
        /// Creates the list from the given properties.
        /// </summary>
        internal Properties(IEnumerable<Property> items)
        {
            this.items = new List<Property>(items);
        }

        /// <summary>
        /// Enumerates the properties.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
