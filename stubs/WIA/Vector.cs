// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// A block of data, such as the bytes of an image file.
    /// </summary>
    public class Vector
    {
        /// <summary>
        /// The bytes held.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Creates a vector over the given bytes.
        /// </summary>
        internal Vector(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// The bytes as a byte array (the interop's BinaryData, read through its accessor).
        /// </summary>
        public object get_BinaryData()
        {
            return this.data;
        }
    }
}
