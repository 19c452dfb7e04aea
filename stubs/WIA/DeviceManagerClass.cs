// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// Lists the image acquisition devices.
    /// </summary>
    public class DeviceManagerClass
    {
        /// <summary>
        /// Creates the device manager; it knows the stand-in camera only.
        /// </summary>
        public DeviceManagerClass()
        {
            this.DeviceInfos = new DeviceInfos(1);
        }

        /// <summary>
        /// The devices present.
        /// </summary>
        public DeviceInfos DeviceInfos { get; private set; }
    }
}
