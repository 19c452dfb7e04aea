// Stand-in for the network cameras behind the video view, which are devices: a camera that
// answers under any name and generates each frame, showing the camera's name and the time.

using System;
using System.Drawing;

namespace CaldaVan.Camera
{
    /// <summary>
    /// The video stream of one camera: opened by creating it, read frame by frame, closed by
    /// disposing it.
    /// </summary>
    public sealed class CameraStream : IDisposable
    {
        /// <summary>
        /// Width of a frame in pixels.
        /// </summary>
        public const int FrameWidth = 320;

        /// <summary>
        /// Height of a frame in pixels.
        /// </summary>
        public const int FrameHeight = 240;

        /// <summary>
        /// Whether the stream has been closed.
        /// </summary>
        private bool closed;

        /// <summary>
        /// Opens the stream of the named camera.
        /// </summary>
        public CameraStream(string cameraName)
        {
            this.CameraName = cameraName ?? string.Empty;
        }

        /// <summary>
        /// The camera's name, shown on each frame.
        /// </summary>
        public string CameraName { get; private set; }

        /// <summary>
        /// The number of frames read so far.
        /// </summary>
        public int FrameCount { get; private set; }

        /// <summary>
        /// Reads the next frame: the camera's name, the time and a bar that moves from frame to
        /// frame. The caller owns (and disposes) the bitmap.
        /// </summary>
        public Bitmap NextFrame()
        {
            if (this.closed)
            {
                throw new ObjectDisposedException("CameraStream", "The stream of camera \"" + this.CameraName + "\" is closed.");
            }

            this.FrameCount++;
            var frame = new Bitmap(FrameWidth, FrameHeight);
            using (Graphics g = Graphics.FromImage(frame))
            using (var font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold))
            using (var small = new Font(FontFamily.GenericSansSerif, 10f))
            {
                g.Clear(Color.FromArgb(24, 40, 56));
                int x = (this.FrameCount * 8) % FrameWidth;
                g.FillRectangle(Brushes.SteelBlue, x, 0, 24, FrameHeight);
                g.DrawString(this.CameraName, font, Brushes.White, 10, 10);
                g.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), font, Brushes.White, 10, FrameHeight - 40);
                g.DrawString("Frame " + this.FrameCount, small, Brushes.LightGray, 10, 40);
            }

            return frame;
        }

        /// <summary>
        /// Closes the stream.
        /// </summary>
        public void Dispose()
        {
            this.closed = true;
        }
    }
}
