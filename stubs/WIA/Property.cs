// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// A property of a device.
    /// </summary>
    public class Property
    {
        /// <summary>
        /// The value of the property.
        /// </summary>
        private readonly object value;

        /// <summary>
        /// Creates a read-only property.
        /// </summary>
        internal Property(int propertyID, string name, object value)
        {
            this.PropertyID = propertyID;
            this.Name = name;
            this.value = value;
            this.IsReadOnly = true;
        }

        /// <summary>
        /// The WIA property number.
        /// </summary>
        public int PropertyID { get; private set; }

        /// <summary>
        /// The property name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Whether the property cannot be changed.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// The value of the property (the interop's Value, read through its accessor).
        /// </summary>
        public object get_Value()
        {
            return this.value;
        }
    }
}
