// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// The kind of an image acquisition device.
    /// </summary>
    public enum WiaDeviceType
    {
        /// <summary>Any kind of device.</summary>
        UnspecifiedDeviceType = 0,

        /// <summary>A still camera; the stand-in device is one.</summary>
        CameraDeviceType = 2
    }
}
