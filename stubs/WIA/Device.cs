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
        /// Creates the stand-in camera with its identifying properties.
        /// </summary>
        internal Device()
        {
            this.Type = WiaDeviceType.CameraDeviceType;
            this.Properties = new Properties(new Property[]
            {
                new Property(2, "Unique Device ID", "{00000000-0000-0000-0000-000000000000}\\0000"),
                new Property(3, "Manufacturer", "Stand-in"),
                new Property(4, "Description", "Stand-in camera that gives a generated picture"),
                new Property(7, "Name", "Stand-in camera")
            });
        }

        /// <summary>
        /// The kind of device.
        /// </summary>
        public WiaDeviceType Type { get; private set; }

        /// <summary>
        /// The device properties.
        /// </summary>
        public Properties Properties { get; private set; }
    }
}
