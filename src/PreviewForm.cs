using System.Drawing;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Shows an image at its own size, e.g. while an image node is held down in the design tree.
    /// </summary>
    public class PreviewForm : Form
    {
        /// <summary>
        /// Constructor. A non-dialog preview has no border or caption.
        /// </summary>
        public PreviewForm(Image image, bool dialog)
        {
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            if (!dialog)
            {
                this.FormBorderStyle = FormBorderStyle.None;
            }
            PictureBox pictureBox = new PictureBox();
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox.Image = image;
            this.Controls.Add(pictureBox);
            if (image != null)
            {
                this.ClientSize = image.Size;
            }
        }
    }
}
