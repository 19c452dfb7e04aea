// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// The devices known to the device manager.
    /// </summary>
    public class DeviceInfos
    {
        /// <summary>
        /// Creates the list with the given number of devices.
        /// </summary>
        internal DeviceInfos(int count)
        {
            this.Count = count;
        }

        /// <summary>
        /// The number of devices: one, the stand-in camera.
        /// </summary>
        public int Count { get; private set; }
    }
}
