using System;
using System.Drawing;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A crop rectangle drawn over a picture box, which the user can move and resize.
    /// </summary>
    public class CropRect
    {
        /// <summary>
        /// The rectangle in picture box coordinates.
        /// </summary>
        public Rectangle Rect { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CropRect(Rectangle rect)
        {
            this.Rect = rect;
        }

        /// <summary>
        /// Shows the rectangle over a picture box and lets the user change it there.
        /// </summary>
        public void SetPictureBox(PictureBox pictureBox)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the rectangle from its picture box.
        /// </summary>
        public void ClearPictureBox()
        {
            throw new NotImplementedException();
        }
    }
}
