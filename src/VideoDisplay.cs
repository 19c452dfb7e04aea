using System;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using CaldaVan.WinForms.VideoView;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISVideoDisplay: shows a camera's video.
    /// </summary>
    public class VideoDisplay : CustomControl
    {
        /// <summary>
        /// Shows the video.
        /// </summary>
        private VideoControl videoControl;

        /// <summary>
        /// The camera shown, or null.
        /// </summary>
        public ISGenProtoCamera Camera { get; private set; }

        /// <summary>
        /// True once a camera has been set.
        /// </summary>
        public bool IsCameraSet
        {
            get { return this.Camera != null; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoDisplay(SessionInfo session, ISScreenObject screenObject) :
            base(session, screenObject)
        {
            this.videoControl = new VideoControl();
            this.videoControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.videoControl);
        }

        /// <summary>
        /// Creates the control for a video display screen object.
        /// </summary>
        public static CustomControl CreateVideoDisplay(SessionInfo session, ISScreenObject screenObject)
        {
            return new VideoDisplay(session, screenObject);
        }

        /// <summary>
        /// Shows a camera; null shows the screen object's own camera (while it has none, nothing
        /// is set).
        /// </summary>
        public void SetCamera(ISGenProtoCamera camera)
        {
            if (camera == null)
            {
                ISVideoDisplay display = this.ScreenObject as ISVideoDisplay;
                camera = display != null ? display.Camera : null;
            }

            if (camera == this.Camera)
                return;
            this.Camera = camera;
            this.videoControl.CameraInfo = camera;
        }

        /// <summary>
        /// Moves and resizes the control; a changed camera of the screen object is shown.
        /// </summary>
        public override void RefreshControl(Rectangle newRect)
        {
            base.RefreshControl(newRect);
            ISVideoDisplay display = this.ScreenObject as ISVideoDisplay;
            if (display != null && display.Camera != this.Camera)
                this.SetCamera(display.Camera);
        }
    }
}
