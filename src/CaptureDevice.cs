using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.Camera;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A video capture device (camera) that can stream into a picture box and take a snapshot.
    /// The computer's capture device is the camera stand-in (stubs/Camera), which generates its
    /// frames.
    /// </summary>
    public class CaptureDevice
    {
        /// <summary>
        /// Frames shown per second while attached.
        /// </summary>
        private const int FramesPerSecond = 10;

        /// <summary>
        /// The device's stream while attached.
        /// </summary>
        private CameraStream stream;

        /// <summary>
        /// Shows the next frame while attached.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// The picture box the video is shown in.
        /// </summary>
        private PictureBox pictureBox;

        /// <summary>
        /// The frame shown last.
        /// </summary>
        private Bitmap frame;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CaptureDevice(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// The device's name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The capture devices of this computer.
        /// </summary>
        public static List<CaptureDevice> GetDevices()
        {
            return new List<CaptureDevice> { new CaptureDevice("Capture Device") };
        }

        /// <summary>
        /// Starts showing the device's video in a picture box.
        /// </summary>
        public void Attach(PictureBox pictureBox)
        {
            this.Detach();
            this.pictureBox = pictureBox;
            this.stream = new CameraStream(this.Name);
            this.ShowNextFrame(this, EventArgs.Empty);
            this.timer = new Timer();
            this.timer.Interval = 1000 / FramesPerSecond;
            this.timer.Tick += this.ShowNextFrame;
            this.timer.Start();
        }

        /// <summary>
        /// Stops the video. A frame still shown leaves the picture box.
        /// </summary>
        public void Detach()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Dispose();
                this.timer = null;
            }

            if (this.stream != null)
            {
                this.stream.Dispose();
                this.stream = null;
            }

            if (this.frame != null)
            {
                if (this.pictureBox != null && this.pictureBox.Image == this.frame)
                    this.pictureBox.Image = null;
                this.frame.Dispose();
                this.frame = null;
            }

            this.pictureBox = null;
        }

        /// <summary>
        /// Takes a snapshot: a copy of the frame shown last (null when not attached).
        /// </summary>
        public Image Capture()
        {
            return this.frame == null ? null : new Bitmap(this.frame);
        }

        /// <summary>
        /// Shows the stream's next frame in the picture box.
        /// </summary>
        private void ShowNextFrame(object sender, EventArgs e)
        {
            if (this.stream == null || this.pictureBox == null)
                return;

            Bitmap old = this.frame;
            this.frame = this.stream.NextFrame();
            this.pictureBox.Image = this.frame;
            if (old != null)
                old.Dispose();
        }
    }
}
