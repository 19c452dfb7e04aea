using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A crop rectangle drawn over a picture box, which the user can move (drag inside it) and
    /// resize (drag its lower right corner).
    /// </summary>
    public class CropRect
    {
        /// <summary>
        /// Size of the corner handle in pixels.
        /// </summary>
        private const int HandleSize = 8;

        /// <summary>
        /// The smallest width and height in pixels.
        /// </summary>
        private const int MinimumSize = 10;

        /// <summary>
        /// The picture box drawn over, or null.
        /// </summary>
        private PictureBox pictureBox;

        /// <summary>
        /// Where a drag started, and the rectangle then.
        /// </summary>
        private Point dragStart;

        private Rectangle dragRect;

        /// <summary>
        /// True while the rectangle is dragged to move, or to resize.
        /// </summary>
        private bool moving;

        private bool resizing;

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
            this.ClearPictureBox();
            this.pictureBox = pictureBox;
            pictureBox.Paint += this.OnPaint;
            pictureBox.MouseDown += this.OnMouseDown;
            pictureBox.MouseMove += this.OnMouseMove;
            pictureBox.MouseUp += this.OnMouseUp;
            pictureBox.Invalidate();
        }

        /// <summary>
        /// Removes the rectangle from its picture box.
        /// </summary>
        public void ClearPictureBox()
        {
            if (this.pictureBox == null)
                return;
            this.pictureBox.Paint -= this.OnPaint;
            this.pictureBox.MouseDown -= this.OnMouseDown;
            this.pictureBox.MouseMove -= this.OnMouseMove;
            this.pictureBox.MouseUp -= this.OnMouseUp;
            this.pictureBox.Cursor = Cursors.Default;
            this.pictureBox.Invalidate();
            this.pictureBox = null;
        }

        /// <summary>
        /// The corner handle's box.
        /// </summary>
        private Rectangle Handle
        {
            get { return new Rectangle(this.Rect.Right - HandleSize, this.Rect.Bottom - HandleSize, HandleSize, HandleSize); }
        }

        /// <summary>
        /// Draws the rectangle (dashed) and its corner handle.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.White, 1))
            using (Pen dashes = new Pen(Color.Black, 1))
            {
                dashes.DashStyle = DashStyle.Dash;
                e.Graphics.DrawRectangle(pen, this.Rect);
                e.Graphics.DrawRectangle(dashes, this.Rect);
                e.Graphics.FillRectangle(Brushes.White, this.Handle);
                e.Graphics.DrawRectangle(Pens.Black, this.Handle);
            }
        }

        /// <summary>
        /// Starts a resize on the handle, or a move inside the rectangle.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            this.resizing = this.Handle.Contains(e.Location);
            this.moving = !this.resizing && this.Rect.Contains(e.Location);
            this.dragStart = e.Location;
            this.dragRect = this.Rect;
        }

        /// <summary>
        /// Moves or resizes the rectangle, keeping it inside the picture box.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.pictureBox == null)
                return;
            Size box = this.pictureBox.ClientSize;
            int dx = e.X - this.dragStart.X;
            int dy = e.Y - this.dragStart.Y;
            if (this.moving)
            {
                int x = Math.Max(0, Math.Min(box.Width - this.dragRect.Width, this.dragRect.X + dx));
                int y = Math.Max(0, Math.Min(box.Height - this.dragRect.Height, this.dragRect.Y + dy));
                this.Rect = new Rectangle(x, y, this.dragRect.Width, this.dragRect.Height);
                this.pictureBox.Invalidate();
            }
            else if (this.resizing)
            {
                int width = Math.Max(MinimumSize, Math.Min(box.Width - this.dragRect.X, this.dragRect.Width + dx));
                int height = Math.Max(MinimumSize, Math.Min(box.Height - this.dragRect.Y, this.dragRect.Height + dy));
                this.Rect = new Rectangle(this.dragRect.X, this.dragRect.Y, width, height);
                this.pictureBox.Invalidate();
            }
            else
            {
                this.pictureBox.Cursor = this.Handle.Contains(e.Location) ? Cursors.SizeNWSE : this.Rect.Contains(e.Location) ? Cursors.SizeAll : Cursors.Default;
            }
        }

        /// <summary>
        /// Ends a move or resize.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            this.moving = false;
            this.resizing = false;
        }
    }
}
