using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A video capture device (camera) that can stream into a picture box and take a snapshot.
    /// </summary>
    public class CaptureDevice
    {
        /// <summary>
        /// The capture devices of this computer.
        /// </summary>
        public static List<CaptureDevice> GetDevices()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts showing the device's video in a picture box.
        /// </summary>
        public void Attach(PictureBox pictureBox)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stops the video.
        /// </summary>
        public void Detach()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a snapshot.
        /// </summary>
        public Image Capture()
        {
            throw new NotImplementedException();
        }
    }
}
