// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

namespace WIA
{
    /// <summary>
    /// Whether the acquired image favours size or quality.
    /// </summary>
    public enum WiaImageBias
    {
        /// <summary>Smallest file.</summary>
        MinimizeSize = 65536
    }
}
