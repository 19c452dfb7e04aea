using System;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISVideoDisplay: shows a camera's video.
    /// </summary>
    public class VideoDisplay : CustomControl
    {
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
        }

        /// <summary>
        /// Creates the control for a video display screen object.
        /// </summary>
        public static CustomControl CreateVideoDisplay(SessionInfo session, ISScreenObject screenObject)
        {
            return new VideoDisplay(session, screenObject);
        }

        /// <summary>
        /// Shows a camera; null shows the screen object's own camera.
        /// </summary>
        public void SetCamera(ISGenProtoCamera camera)
        {
            throw new NotImplementedException();
        }
    }
}
