using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.VideoCommon;

namespace CaldaVan.WinForms.VideoView
{
    /// <summary>
    /// One tile of the video grid: shows the video of the camera set in CameraInfo.
    /// </summary>
    public class VideoControl : UserControl
    {
        /// <summary>
        /// The camera shown, or null.
        /// </summary>
        private object cameraInfo;

        /// <summary>
        /// Creates an empty tile with no camera.
        /// </summary>
        public VideoControl()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
            this.VideoAlarms = new List<VideoAlarm>();
        }

        /// <summary>
        /// The camera shown (a camera node); setting it disconnects the old camera and connects the
        /// new one, so setting the same value reconnects.
        /// </summary>
        public object CameraInfo
        {
            get
            {
                return this.cameraInfo;
            }

            set
            {
                this.Disconnect();
                this.cameraInfo = value;
                if (value != null)
                    this.Connect();
                this.Invalidate();
            }
        }

        /// <summary>
        /// The alarms of the camera for the span last asked for.
        /// </summary>
        public List<VideoAlarm> VideoAlarms { get; set; }

        /// <summary>
        /// Whether the camera's video is being received.
        /// </summary>
        private bool Connected { get; set; }

        /// <summary>
        /// Stops receiving the camera's video; the camera stays set.
        /// </summary>
        public void Disconnect()
        {
            this.Connected = false;
            this.Invalidate();
        }

        /// <summary>
        /// Starts receiving the camera's video.
        /// </summary>
        private void Connect()
        {
            throw new NotImplementedException("Camera video is not available yet.");
        }

        /// <summary>
        /// Draws the camera's name on the tile, or "No camera".
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = this.cameraInfo == null ? "No camera" : this.cameraInfo.ToString();
            TextRenderer.DrawText(e.Graphics, text, this.Font, this.ClientRectangle, this.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
