/*
 * Renders one popup screen of a live view in its own window, sized to the screen's width and
 * height. Painting fills the background and draws every screen object through the live view's draw
 * helper, which also fills the custom-control map. Mouse press, release and hover changes are
 * hit-tested and passed to the session as object clicks. The hover object, the hover control and
 * the last pointer position are kept on the LiveView, so they are shared with anything else that
 * uses the same live view. A timer toggles the flash state of flashing objects and repaints only
 * their rectangles, and closing the form reports to the session and removes the popup from the
 * live view's table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using CaldaVan.ISTree;
using CaldaVan.ClientManager;

namespace CaldaVan.DesktopClient
{
    public partial class PopUpForm : Form
    {
        public ISPopupScreen PopupScreen { get; set; }
        public ISLiveView LiveView { get; set; }
        /// <summary>
        /// Maps screen objects to the custom controls created for them; it is passed to Draw, and
        /// OnPaint holds its lock while walking it.
        /// </summary>
        internal Dictionary<ISScreenObject, CustomControl> CustomControls { get; set; }

        public PopUpForm(ISLiveView liveView, ISPopupScreen popupScreen, bool dialog = true)
        {
            InitializeComponent();
            
            LiveView = liveView;
            PopupScreen = popupScreen;
            CustomControls = new Dictionary<ISScreenObject, CustomControl>();

            Text = popupScreen.Name;

            // The screen's dimensions are truncated to whole pixels.
            ClientSize = new Size((int)PopupScreen.Width, (int)PopupScreen.Height);

            // Popups opened as non-dialogs lose their border and title bar.
            if (!dialog)
            {   // make the dialog not look like a window
                FormBorderStyle = FormBorderStyle.None;
            }
        }

        /// <summary>
        /// Intentionally do nothing here.  Flashing objects won't completely cover the background.  Doing this in OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs arg)
        {

        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            if (PopupScreen != null)
            {
                // Because the background paint is suppressed, this fill over the full screen
                // rectangle clears the old frame before the objects are drawn.
                SolidBrush brush = new SolidBrush(ISDraw.GetColor(PopupScreen.BackgroundColor));
                GraphicsPath path = new GraphicsPath(FillMode.Alternate);
                path.AddRectangle(new Rectangle(0, 0, (int)PopupScreen.Width, (int)PopupScreen.Height));
                e.Graphics.FillPath(brush, path);
                brush.Dispose();
                path.Dispose();

                // Holding the screen's lock while enumerating keeps out any other code that locks
                // the same screen.
                lock (PopupScreen)
                {
                    foreach (ISScreenObject o in PopupScreen)
                    {
                        LiveView.Draw.Draw(o, e.Graphics, this, CustomControls, new Point(0, 0), -1, null);
                    }

                    // make sure all the camera video display custom controls are properly updated, in case one possibility is that
                    // they somehow got missed when all the other screen objects were redrawn.
                    lock (CustomControls)
                    {
                        foreach (KeyValuePair<ISScreenObject, CustomControl> customControl in CustomControls)
                        {
                            // Any video display that has no camera set gets SetCamera(null).
                            if (customControl.Value is VideoDisplay && !(customControl.Value as VideoDisplay).IsCameraSet)
                            {
                                (customControl.Value as VideoDisplay).SetCamera(null);
                            }
                        }
                    }
                }
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            Point location = new Point(e.X, e.Y);
            // A press over empty space, where the hit test returns null, sends nothing.
            ISScreenObject hitObject = LiveView.Draw.HitTest(PopupScreen, location, true);
            if (hitObject != null)
            {
                LiveView.Session.ObjectClicked(hitObject.ID, ClickType.Normal);
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            Point location = new Point(e.X, e.Y);
            ISScreenObject hitObject = LiveView.Draw.HitTest(PopupScreen, location, true);
            if (hitObject != null)
            {
                LiveView.Session.ObjectClicked(hitObject.ID, ClickType.Release);
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point location = new Point(e.X, e.Y);
            // Compared with the position kept on the shared LiveView, so repeated move events at
            // the same point do nothing.
            if (LiveView.LastPoint.X != e.X || LiveView.LastPoint.Y != e.Y)
            {
                ISScreenObject hitObject = LiveView.Draw.HitTest(PopupScreen, location, true);
                if (hitObject != LiveView.HoverObject)
                {
                    if (LiveView.HoverObject != null && !LiveView.HoverObject.IsCustomControl)
                    {
                        // The move-away click is sent only when the previous hover object belongs
                        // to this form, not to another surface of the same live view.
                        if (LiveView.HoverControl == this)
                        {
                            LiveView.Session.ObjectClicked(LiveView.HoverObject.ID, ClickType.MouseMoveAway);
                        }
                    }

                    if (hitObject != null && !hitObject.IsCustomControl)
                    {
                        LiveView.Session.ObjectClicked(hitObject.ID, ClickType.MouseMove);
                    }
                }
                // Stored even when null, so that leaving an object followed by entering another
                // sends both clicks.
                LiveView.HoverObject = hitObject;
                LiveView.HoverControl = this;
                LiveView.LastPoint = location;
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            LiveView.Session.PopupClosed(PopupScreen);

            // The popup is removed from the table by its ID.
            LiveView.Popups.Remove(PopupScreen.ID);
        }

        private void OnFlashTimer(object sender, EventArgs e)
        {
            List<ISScreenObject> flashingObjects = new List<ISScreenObject>();

            // find all active flashing objects
            ISLiveView.GetFlashingObjects(PopupScreen, flashingObjects);

            // When nothing is flashing, no region is built and nothing is repainted; so whenever
            // this branch runs, invalidateRegion is non-null at Invalidate.
            if (flashingObjects.Count > 0)
            {
                Region invalidateRegion = null;

                foreach (ISScreenObject screenObject in flashingObjects)
                {
                    // Each tick, at the timer's default interval since the designer sets none,
                    // flips every flashing object between its on and off look.
                    screenObject.FlashOn = !screenObject.FlashOn;
                    screenObject.LastFlashTime = DateTime.Now;

                    Rectangle clipRectangle = LiveView.Draw.GetRectangle(screenObject, false);

                    if (invalidateRegion == null)
                    {
                        invalidateRegion = new Region(clipRectangle);
                    }
                    else
                    {
                        invalidateRegion.Union(clipRectangle);
                    }
                }

                Invalidate(invalidateRegion);
                // Update paints the invalid area at once, before the region is disposed.
                Update();
                invalidateRegion.Dispose();
            }
        }
    }
}
