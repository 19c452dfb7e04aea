// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// An acquired image: the bytes of an image file.
    /// </summary>
    public class ImageFile
    {
        /// <summary>
        /// Creates an image from the bytes of an image file.
        /// </summary>
        internal ImageFile(byte[] fileData)
        {
            this.FileData = new Vector(fileData);
        }

        /// <summary>
        /// The bytes of the image file.
        /// </summary>
        public Vector FileData { get; private set; }
    }
}
