// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// What the acquired image is meant for.
    /// </summary>
    public enum WiaImageIntent
    {
        /// <summary>No particular use.</summary>
        UnspecifiedIntent = 0
    }
}
