// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// An image acquisition device: here the stand-in camera.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Creates the stand-in camera.
        /// </summary>
        internal Device()
        {
            this.Type = WiaDeviceType.CameraDeviceType;
        }

        /// <summary>
        /// The kind of device.
        /// </summary>
        public WiaDeviceType Type { get; private set; }
    }
}
