/*
 * Renders a tree of screen objects onto a WinForms Graphics surface and supports editing them. It
 * turns each object's drawing region into a GDI+ path, then fills and frames that path according
 * to the object's current state, and draws images, labels and alarm markers on top; objects that
 * are custom controls are hosted as live controls instead. Draw walks the tree recursively,
 * choosing a state and temporarily offsetting or rotating geometry, and restores it afterwards;
 * DrawScaled reuses Draw after shrinking an object to fit given bounds. Selection lives in
 * selectedItems together with the shared rectangle and handles fields: SelectObject, SetupDrawing
 * and SetupHandles fill these, and DrawHandles, HitTestHandles and label drawing read them, so a
 * box object's rectangle must be set before its handles are built. Regions store the first point
 * as absolute and each later point as an offset from the one before, and every region walk here
 * keeps that convention.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using CaldaVan.ISClientDialogs;
using System.Drawing.Drawing2D;
using Image = System.Drawing.Image;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Holds the drawing settings, an image cache and the selection state for one session. An
    /// instance is reused across calls, so its rectangle, handles and selection fields carry over
    /// from one call to the next.
    /// </summary>
    public class ISDraw
    {
        public SessionInfo Session { get; set; }
        /// <summary>
        /// Columns and Row supply the record that database field displays read their shown value
        /// from through GetDisplayValue.
        /// </summary>
        public List<ColumnInfo> Columns { get; set; }
        public List<object> Row { get; set; }
        /// <summary>
        /// Image cache filled by GetImage. A key whose stream came back null maps to null, so that
        /// load is not tried again.
        /// </summary>
        public Dictionary<ISImage, Image> Images { get; set; }
        /// <summary>
        /// Passed on to each database field control that CreateCustomControl builds.
        /// </summary>
        public bool AllowPhotoEdit { get; set; }
        /// <summary>
        /// When true, DrawFrame outlines objects whose state is invisible instead of skipping them.
        /// </summary>
        public bool ShowHidden { get; set; }

        /// <summary>
        /// Selected objects in selection order. The first one is the anchor returned by GetAnchor,
        /// and the last one gets solid black handles in DrawHandles. While an object is in this
        /// list, GetRectangle, GetInvalidRectangle and DrawFrame read its TempRegion rather than
        /// its DrawingRegion.
        /// </summary>
        public List<ISScreenObject> selectedItems = new List<ISScreenObject>();
        /// <summary>
        /// Shared box of the object currently being drawn or selected, with the draw offset applied
        /// by SetupDrawing. Labels are laid out in it, and SetupHandles and DrawHandles build on
        /// it.
        /// </summary>
        public Rectangle rectangle;
        /// <summary>
        /// Filled by SetupRoundRectPath.
        /// </summary>
        public GraphicsPath roundRectPath;
        /// <summary>
        /// Handle rectangles of the last object passed to SetupHandles. Each call clears and
        /// refills this list rather than replacing it.
        /// </summary>
        public List<HandleStruct> handles;

        /// <summary>
        /// Starts at -1, the same value HitTestHandles returns when neither a handle nor a selected
        /// object is under the point.
        /// </summary>
        public int currHandle = -1;

        /// <summary>
        /// Initialized with an empty delegate, so FieldControlValueChanged can raise it with no
        /// subscribers and without a null check.
        /// </summary>
        public event EventHandler<ValueChangedArgs> DBFieldControlValueChanged = delegate { };

        /// <summary>
        /// allowPhotoEdit defaults to true. The collections start empty, so Draw and GetImage can
        /// run before Columns and Row are filled.
        /// </summary>
        public ISDraw(SessionInfo session, bool allowPhotoEdit = true)
        {
            Session = session;
            AllowPhotoEdit = allowPhotoEdit;
            Columns = new List<ColumnInfo>();
            Row = new List<object>();
            Images = new Dictionary<ISImage, Image>();
        }

        /// <summary>
        /// Returns the cached image for the key, loading it through the session on first use. A
        /// null stream from LoadFile stores null, so later calls return null without loading again.
        /// An exception from Image.FromStream leaves nothing cached, so the next call tries again.
        /// </summary>
        public Image GetImage(ISImage image)
        {
            if(!Images.ContainsKey(image))
            {
                using(MemoryStream ms = Session.LoadFile(image))
                {
                    Image img = null;
                    // The cache keeps a copy, which does not depend on the stream closed below.
                    if(ms != null)
                        using(Image streamed = Image.FromStream(ms))
                            img = new Bitmap(streamed);
                    Images[image] = img;
                }
            }
            return Images[image];
        }

        /// <summary>
        /// Returns the area that must be repainted for the object: its bounds, widened for rotated
        /// states and for the selection decorations.
        /// </summary>
        public Rectangle GetInvalidRectangle( ISScreenObject screenObject, bool forceTempRegion = false )
        {
            Rectangle rect;

            if(screenObject is ISPolyScreenObject)
            {
                // A selected poly object is edited through its TempRegion, so the bounds of that
                // region are used here. forceTempRegion also picks it, but only when a TempRegion
                // exists.
                List<System.Windows.Point> drawingRegion = selectedItems.Contains(screenObject) || (forceTempRegion && screenObject.TempRegion != null) ? screenObject.TempRegion : screenObject.DrawingRegion;
                // The first point is absolute, and the loop adds each later point as an offset
                // while tracking the extremes. Example: points (10,10), (20,0), (0,-15) visit
                // (10,10), (30,10) and (30,-5), giving left 10, top -5, width 20 and height 15.
                int x = (int)drawingRegion[0].X;
                int y = (int)drawingRegion[0].Y;
                int left = x;
                int top = y;
                int right = x;
                int bottom = y;
                for(int i = 1; i < drawingRegion.Count; i++)
                {
                    x += (int)drawingRegion[i].X;
                    y += (int)drawingRegion[i].Y;
                    left = Math.Min(left, x);
                    top = Math.Min(top, y);
                    right = Math.Max(right, x);
                    bottom = Math.Max(bottom, y);
                }

                rect = new Rectangle(left, top, right - left, bottom - top);
            }
            else
            {
                rect = GetRectangle(screenObject, false);
                if(screenObject.HasRotatedState)
                {
                    // The diameter starts at the larger side. Each state with a nonzero angle
                    // computes rotated half extents from Math.Cos and Math.Sin of its angle, and
                    // may raise the diameter to twice either of them.
                    int diameter = (int)Math.Max(screenObject.Width, screenObject.Height);
                    foreach(ObjectState state in screenObject.States)
                    {
                        if(state.RotationAngle != 0)
                        {
                            double halfWidth = screenObject.Width / 2d;
                            double halfHeight = screenObject.Height / 2d;
                            int newWidth = (int)(halfHeight * Math.Cos(state.RotationAngle) - halfWidth * Math.Sin(state.RotationAngle));
                            int newHeight = (int)(halfHeight * Math.Sin(state.RotationAngle) + halfWidth * Math.Cos(state.RotationAngle));
                            diameter = Math.Max(diameter, Math.Max(newWidth * 2, newHeight * 2));
                        }
                    }
                    // The result is a square of side diameter centered on the object's center,
                    // grown by 2 pixels each way. For a 40 by 20 object with no larger rotated
                    // extent, it is 44 by 44 around the center.
                    Point center = new Point((int)(screenObject.Left + screenObject.Width / 2), (int)(screenObject.Top + screenObject.Height / 2));
                    rect = new Rectangle(center.X - (diameter / 2), center.Y - (diameter / 2), diameter, diameter);
                    rect.Inflate(2, 2);
                }
            }
            // DrawHandles draws the hatched frame and handles up to 6 pixels outside the object's
            // box: a 4-pixel inflate plus half of a 4-pixel pen or handle. Growing by 7 covers
            // them.
            if(selectedItems.Contains(screenObject))
                rect.Inflate(7, 7);

            return rect;
        }

        /// <summary>
        /// Returns the bounding box of the object's region, or for a shared-object link its
        /// position with the linked object's size. For other objects the cumulative walk below
        /// applies to every style. A region holding a location then a size, such as (50,40) then
        /// (100,30), yields the rectangle from (50,40) to (150,70).
        /// </summary>
        public Rectangle GetRectangle( ISScreenObject screenObject, bool forceTempRegion = false)
        {
            // forceTempRegion, or membership in selectedItems, picks the editing copy TempRegion
            // instead of DrawingRegion. selectedItems is checked for null first.
            List<System.Windows.Point> drawingRegion = forceTempRegion || (selectedItems != null && selectedItems.Contains(screenObject))
                ? screenObject.TempRegion : screenObject.DrawingRegion;
            if(screenObject is ISSharedScreenObjectLink)
            {
                ISSharedScreenObjectLink link = (ISSharedScreenObjectLink)screenObject;
                // A link's size comes from the shared object it points to, not from its own
                // region.
                return new Rectangle(
                    new Point((int)link.Left, (int)link.Top),
                    new Size((int)link.SharedScreenObject.Width, (int)link.SharedScreenObject.Height));
            }

            if(screenObject.Style < ScreenObjectStyle.Polyline || screenObject.Style > ScreenObjectStyle.Polygon)
            {
                Rectangle rectangle = new Rectangle(
                    GetPoint(drawingRegion[0]),
                    new Size((int)drawingRegion[1].X, (int)drawingRegion[1].Y)
                    );
            }
            // Non-poly styles need at least two points, since the branch above reads index 1; an
            // empty region throws on index 0. Because Min and Max are tracked, a negative size
            // such as (-20,10) still gives a box of positive width.
            int x = (int)drawingRegion[0].X;
            int y = (int)drawingRegion[0].Y;
            int left = x;
            int top = y;
            int right = x;
            int bottom = y;
            for(int i = 1; i < drawingRegion.Count; i++)
            {
                x += (int)drawingRegion[i].X;
                y += (int)drawingRegion[i].Y;
                left = Math.Min(x, left);
                top = Math.Min(y, top);
                right = Math.Max(x, right);
                bottom = Math.Max(y, bottom);
            }
            return new Rectangle(new Point(left, top), new Size(right - left, bottom - top));
        }

        /// <summary>
        /// Gives the same box GetRectangle gives for a link, without consulting the selection.
        /// HitTest uses it as a link's hit area.
        /// </summary>
        public Rectangle GetLinkRectangle(ISSharedScreenObjectLink link)
        {
            return new Rectangle((int)link.Left, (int)link.Top, (int)link.SharedScreenObject.Width, (int)link.SharedScreenObject.Height);
        }

        /// <summary>
        /// Stores the object's box, shifted by offset, in the shared rectangle field. DrawFrame
        /// uses it for gradient bounds, and label layout and handles use it too. Poly styles are
        /// skipped and leave the field at its previous value.
        /// </summary>
        public void SetupDrawing(ISScreenObject screenObject, Point offset)
        {
            if(screenObject.Style < ScreenObjectStyle.Polyline || screenObject.Style > ScreenObjectStyle.Polygon)
            {
                rectangle = GetRectangle(screenObject, false);
                rectangle.Offset(offset);
            }
        }

        /// <summary>
        /// Rebuilds the handles for the object. Box styles get nine 4 by 4 squares centered on the
        /// corners, edge midpoints and center of the shared rectangle grown by 4 pixels, so that
        /// rectangle must be set first. Poly styles get one square per vertex of DrawingRegion,
        /// each storing its vertex index.
        /// </summary>
        public void SetupHandles( ISScreenObject screenObject )
        {
            if(handles == null)
                handles = new List<HandleStruct>();
            else
                handles.RemoveRange(0, handles.Count);

            if(screenObject.Style < ScreenObjectStyle.Polyline || screenObject.Style > ScreenObjectStyle.Polygon)
            {
                Rectangle rect = rectangle;
                rect.Inflate(4, 4);
                // The arguments after the cursor are index, locX, locY, sizeX and sizeY. For
                // example, TopLeft carries 1,1,-1,-1, RightCenter carries 0,0,1,0 and Middle
                // carries 1,1,0,0.
                handles.Add(new HandleStruct(HandleType.TopLeft, Cursors.SizeNWSE, 0, 1, 1, -1, -1, new Rectangle(rect.Left - 2, rect.Top - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.TopCenter, Cursors.SizeNS, 0, 0, 1, 0, -1, new Rectangle(rect.Left + rect.Width / 2 - 2, rect.Top - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.TopRight, Cursors.SizeNESW, 0, 0, 1, 1, -1, new Rectangle(rect.Right - 2, rect.Top - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.LeftCenter, Cursors.SizeWE, 0, 1, 0, -1, 0, new Rectangle(rect.Left - 2, rect.Top + rect.Height / 2 - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.Middle, Cursors.Hand, 0, 1, 1, 0, 0, new Rectangle(rect.Left + rect.Width / 2 - 2, rect.Top + rect.Height / 2 - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.RightCenter, Cursors.SizeWE, 0, 0, 0, 1, 0, new Rectangle(rect.Right - 2, rect.Top + rect.Height / 2 - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.BottomLeft, Cursors.SizeNESW, 0, 1, 0, -1, 1, new Rectangle(rect.Left - 2, rect.Bottom - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.BottomCenter, Cursors.SizeNS, 0, 0, 0, 0, 1, new Rectangle(rect.Left + rect.Width / 2 - 2, rect.Bottom - 2, 4, 4)));
                handles.Add(new HandleStruct(HandleType.BottomRight, Cursors.SizeNWSE, 0, 0, 0, 1, 1, new Rectangle(rect.Right - 2, rect.Bottom - 2, 4, 4)));
            }
            else
            {
                // Vertices come from DrawingRegion, not TempRegion, and are accumulated from the
                // absolute first point.
                Point point = GetPoint(screenObject.DrawingRegion[0]);
                handles.Add(new HandleStruct(HandleType.PolyHandle, Cursors.SizeAll, 0, 1, 1, 0, 0, new Rectangle(point.X - 2, point.Y - 2, 4, 4)));
                for(int i = 1; i < screenObject.DrawingRegion.Count; i++)
                {
                    point = new Point(point.X + (int)screenObject.DrawingRegion[i].X, point.Y + (int)screenObject.DrawingRegion[i].Y);
                    handles.Add(new HandleStruct(HandleType.PolyHandle, Cursors.SizeAll, i, 1, 1, 0, 0, new Rectangle(point.X - 2, point.Y - 2, 4, 4)));
                }
            }
        }

        /// <summary>
        /// Builds a closed rounded-rectangle outline into roundRectPath, the same outline
        /// CreatePath makes for RoundRect. The corner diameter is a third of the width, capped at
        /// 20. So a 30-wide box gets 10-pixel arcs, and any box 60 or wider gets 20.
        /// </summary>
        public void SetupRoundRectPath(Rectangle rect)
        {
            roundRectPath = new GraphicsPath();
            int diameter = Math.Min(rect.Width / 3, 20);
            // Edges and arcs go clockwise from the top edge. Each arc starts at the angle where
            // the previous edge ends: 270 for top-right, 0 for bottom-right, 90 for bottom-left
            // and 180 for top-left.
            roundRectPath.AddLine(rect.Location.X + diameter, rect.Location.Y, rect.Location.X + rect.Width - diameter, rect.Location.Y);
            roundRectPath.AddArc(rect.Location.X + rect.Width - diameter, rect.Location.Y, diameter, diameter, 270, 90);
            roundRectPath.AddLine(rect.Location.X + rect.Width, rect.Location.Y + diameter, rect.Location.X + rect.Width, rect.Location.Y + rect.Height - diameter);
            roundRectPath.AddArc(rect.Location.X + rect.Width - diameter, rect.Location.Y + rect.Height - diameter, diameter, diameter, 0, 90);
            roundRectPath.AddLine(rect.Location.X + rect.Width - diameter, rect.Location.Y + rect.Height, rect.Location.X + diameter, rect.Location.Y + rect.Height);
            roundRectPath.AddArc(rect.Location.X, rect.Location.Y + rect.Height - diameter, diameter, diameter, 90, 90);
            roundRectPath.AddLine(rect.Location.X, rect.Location.Y + rect.Height - diameter, rect.Location.X, rect.Location.Y + diameter);
            roundRectPath.AddArc(rect.Location.X, rect.Location.Y, diameter, diameter, 180, 90);
            roundRectPath.CloseFigure();
        }

        /// <summary>
        /// Truncates each point to integers before building the path, so fractional offsets lose
        /// their fractions one point at a time, not on the accumulated sum.
        /// </summary>
        public GraphicsPath CreatePolyPath(List<System.Windows.Point> drawingRegion, ScreenObjectStyle style)
        {
            List<Point> points = new List<Point>();
            for(int i = 0; i < drawingRegion.Count; i++)
                points.Add(GetPoint(drawingRegion[i]));
            return CreatePolyPath(points, style);
        }

        /// <summary>
        /// Adds a line from each running point to the next, where the first point is absolute and
        /// later ones are offsets. Polygon closes the figure back to the start; other styles leave
        /// it open. Example: (10,10), (20,0), (0,15) give lines (10,10)-(30,10)-(30,25). At least
        /// one point is required, and a single point gives an empty path.
        /// </summary>
        public GraphicsPath CreatePolyPath(List<Point> points, ScreenObjectStyle style)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Alternate);
            Point previousPoint = points[0];
            for(int i = 1; i < points.Count; i++)
            {
                Point newPoint = new Point(previousPoint.X + points[i].X, previousPoint.Y + points[i].Y);
                path.AddLine(previousPoint.X, previousPoint.Y, newPoint.X, newPoint.Y);
                previousPoint = newPoint;
            }
            if(style == ScreenObjectStyle.Polygon)
                path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Poly styles trace their own region. Every other style is drawn as a shape fitted to
        /// GetRectangle, which reads TempRegion while the object is selected.
        /// </summary>
        public GraphicsPath CreatePath(ISScreenObject screenObject)
        {
            if(screenObject.Style == ScreenObjectStyle.Polyline || screenObject.Style == ScreenObjectStyle.Polygon)
                return CreatePolyPath(screenObject.DrawingRegion, screenObject.Style);

            return CreatePath(screenObject.Style, GetRectangle(screenObject));
        }

        /// <summary>
        /// Builds a shape of the given style fitted to rect, with vertices at fixed fractions of
        /// its width and height. Styles not listed yield an empty path. Alternate fill mode leaves
        /// areas covered by an even number of the path's figures unfilled.
        /// </summary>
        public GraphicsPath CreatePath(ScreenObjectStyle frameStyle, Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Alternate);
            switch(frameStyle)
            {
                case ScreenObjectStyle.Invisible:
                case ScreenObjectStyle.Rectangle:
                // Invisible and Line share the plain rectangle, which DrawFrame outlines when
                // hidden objects are shown.
                case ScreenObjectStyle.Line:
                    path.AddRectangle(rect);
                    break;
                case ScreenObjectStyle.RoundRect:
                    // Uses the same corner rule as SetupRoundRectPath: a third of the width, at
                    // most 20 pixels.
                    int diameter = Math.Min(rect.Width / 3, 20);
                    path.AddLine(rect.X + diameter, rect.Y, rect.X + rect.Width - diameter, rect.Y);
                    path.AddArc(rect.X + rect.Width - diameter, rect.Y, diameter, diameter, 270, 90);
                    path.AddLine(rect.X + rect.Width, rect.Y + diameter, rect.X + rect.Width, rect.Y + rect.Height - diameter);
                    path.AddArc(rect.X + rect.Width - diameter, rect.Y + rect.Height - diameter, diameter, diameter, 0, 90);
                    path.AddLine(rect.X + rect.Width - diameter, rect.Y + rect.Height, rect.X + diameter, rect.Y + rect.Height);
                    path.AddArc(rect.X, rect.Y + rect.Height - diameter, diameter, diameter, 90, 90);
                    path.AddLine(rect.X, rect.Y + rect.Height - diameter, rect.X, rect.Y + diameter);
                    path.AddArc(rect.X, rect.Y, diameter, diameter, 180, 90);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Ellipse:
                    path.AddEllipse(rect);
                    break;
                case ScreenObjectStyle.Triangle:
                    // The apex sits at the top center, and the base runs along the bottom edge.
                    Point[] points = new Point[]
                    {
                                new Point(rect.X + rect.Width / 2, rect.Y),
                                new Point(rect.X + rect.Width, rect.Y + rect.Height),
                                new Point(rect.X, rect.Y + rect.Height)
                    };
                    path.AddLines(points);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Diamond:
                    // The vertices sit at the midpoints of the four sides.
                    Point[] points1 = new Point[]
                    {
                                new Point(rect.X + rect.Width / 2, rect.Y),
                                new Point(rect.X + rect.Width, rect.Y + rect.Height / 2),
                                new Point(rect.X + rect.Width / 2, rect.Y + rect.Height),
                                new Point(rect.X, rect.Y + rect.Height / 2)
                    };
                    path.AddLines(points1);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Pentagon:
                    // The side vertices sit 45% of the way down, and the bottom vertices at 20%
                    // and 80% of the width. For a 100 by 100 box they are (100,45), (80,100),
                    // (20,100) and (0,45), relative to its corner.
                    Point[] points2 = new Point[]
                    {
                                new Point(rect.X + rect.Width / 2, rect.Y),
                                new Point(rect.X + rect.Width, (int)(rect.Y + rect.Height * .45)),
                                new Point((int)(rect.X + rect.Width * .8), rect.Y + rect.Height),
                                new Point((int)(rect.X + rect.Width * .2), rect.Y + rect.Height),
                                new Point(rect.X, (int)(rect.Y + rect.Height * .45))
                    };
                    path.AddLines(points2);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Hexagon:
                    // The top and bottom edges span the middle half of the width, and the side
                    // points sit at mid height.
                    Point[] points3 = new Point[]
                    {
                                new Point((int)(rect.X + rect.Width * .25), rect.Y),
                                new Point((int)(rect.X + rect.Width * .75), rect.Y),
                                new Point(rect.X + rect.Width, rect.Y + rect.Height / 2),
                                new Point((int)(rect.X + rect.Width * .75), rect.Y + rect.Height),
                                new Point((int)(rect.X + rect.Width * .25), rect.Y + rect.Height),
                                new Point(rect.X, rect.Y + rect.Height / 2)
                    };
                    path.AddLines(points3);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Octagon:
                    // Corners are cut 29% of each dimension deep. A 100 by 50 box loses 29 pixels
                    // horizontally and 14 vertically at each corner.
                    int width = (int)(rect.Width * 0.29);
                    int height = (int)(rect.Height * 0.29);
                    Point[] points4 = new Point[]
                    {
                                new Point(rect.X + width, rect.Y),
                                new Point(rect.X + rect.Width - width, rect.Y),
                                new Point(rect.X + rect.Width, rect.Y + height),
                                new Point(rect.X + rect.Width, rect.Y + rect.Height - height),
                                new Point(rect.X + rect.Width - width, rect.Y + rect.Height),
                                new Point(rect.X + width, rect.Y + rect.Height),
                                new Point(rect.X, rect.Y + rect.Height - height),
                                new Point(rect.X, rect.Y + height)
                    };
                    path.AddLines(points4);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.RightArrow:
                    // The shaft takes the middle half of the height and 60% of the width. The head
                    // fills the remaining 40% out to a point at mid height on the right edge.
                    Point[] points5 = new Point[]
                    {
                                new Point(rect.X, (int)(rect.Y + rect.Height * .25)),
                                new Point((int)(rect.X + rect.Width * .6), (int)(rect.Y + rect.Height * .25)),
                                new Point((int)(rect.X + rect.Width * .6), rect.Y),
                                new Point(rect.X + rect.Width, rect.Y + rect.Height / 2),
                                new Point((int)(rect.X + rect.Width * .6), rect.Y + rect.Height),
                                new Point((int)(rect.X + rect.Width * .6), (int)(rect.Y + rect.Height * .75)),
                                new Point(rect.X, (int)(rect.Y + rect.Height * .75))
                    };
                    path.AddLines(points5);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Star:
                    // A four-pointed star, with tips at the side midpoints and inner corners at
                    // 40% and 60% of each dimension.
                    Point[] points6 = new Point[]
                    {
                                new Point(rect.X + rect.Width / 2, rect.Y),
                                new Point((int)(rect.X + rect.Width * .6), (int)(rect.Y + rect.Height * .4)),
                                new Point(rect.X + rect.Width, rect.Y + rect.Height / 2),
                                new Point((int)(rect.X + rect.Width * .6), (int)(rect.Y + rect.Height * .6)),
                                new Point(rect.X + rect.Width / 2, rect.Y + rect.Height),
                                new Point((int)(rect.X + rect.Width * .4), (int)(rect.Y + rect.Height * .6)),
                                new Point(rect.X, rect.Y + rect.Height / 2),
                                new Point((int)(rect.X + rect.Width * .4), (int)(rect.Y + rect.Height * .4))
                    };
                    path.AddLines(points6);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Star5:
                    // A five-pointed star, with the top tip at the top center and the outer and
                    // inner vertices at fixed fractions of the box.
                    Point[] points7 = new Point[]
                    {
                                new Point(rect.X + rect.Width / 2, rect.Y),
                                new Point((int)(rect.X + rect.Width * .65), (int)(rect.Y + rect.Height * .35)),
                                new Point(rect.X + rect.Width, (int)(rect.Y + rect.Height * .35)),
                                new Point((int)(rect.X + rect.Width * .75), (int)(rect.Y + rect.Height * .6)),
                                new Point((int)(rect.X + rect.Width * .9), rect.Y + rect.Height),
                                new Point(rect.X + rect.Width / 2, (int)(rect.Y + rect.Height * .75)),
                                new Point((int)(rect.X + rect.Width * .1), rect.Y + rect.Height),
                                new Point((int)(rect.X + rect.Width * .25), (int)(rect.Y + rect.Height * .6)),
                                new Point(rect.X, (int)(rect.Y + rect.Height * .35)),
                                new Point((int)(rect.X + rect.Width * .35), (int)(rect.Y + rect.Height * .35))
                    };
                    path.AddLines(points7);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Xsection:
                    // Three closed figures form a box seen at a slant. The front face covers the
                    // lower-left three quarters, the top face slants from it up to the top-right
                    // corner, and the right face sits beside it.
                    Point[] points8 = new Point[]
                    {
                                new Point(rect.X, (int)(rect.Y + rect.Height * .25)),
                                new Point((int)(rect.X + rect.Width * .75), (int)(rect.Y + rect.Height * .25)),
                                new Point((int)(rect.X + rect.Width * .75), rect.Y + rect.Height),
                                new Point(rect.X, rect.Y + rect.Height)
                    };
                    path.AddLines(points8);
                    path.CloseFigure();
                    Point[] points9 = new Point[]
                    {
                                new Point(rect.X, (int)(rect.Y + rect.Height * .25)),
                                new Point((int)(rect.X + rect.Width * .25), rect.Y),
                                new Point(rect.X + rect.Width, rect.Y),
                                new Point((int)(rect.X + rect.Width * .75), (int)(rect.Y + rect.Height * .25))
                    };
                    path.AddLines(points9);
                    path.CloseFigure();
                    Point[] points10 = new Point[]
                    {
                                new Point((int)(rect.X + rect.Width * .75), (int)(rect.Y + rect.Height * .25)),
                                new Point(rect.X + rect.Width, rect.Y),
                                new Point(rect.X + rect.Width, (int)(rect.Y + rect.Height * .75)),
                                new Point((int)(rect.X + rect.Width * .75), rect.Y + rect.Height)
                    };
                    path.AddLines(points10);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Can:
                    // The top oval is a quarter of the height. The body follows the oval's lower
                    // arc, runs down the left side, then along a bottom arc of the same size, and
                    // closes back up the right side.
                    Rectangle topOval = new Rectangle(rect.X, rect.Y, rect.Width, (int)(rect.Height * .25));

                    path.AddEllipse(topOval);
                    path.AddArc(rect.X, rect.Y, rect.Width, (int)(rect.Height * .25), 0, 180);
                    path.AddLine(rect.X, rect.Y + (int)(rect.Height * .125), rect.X, (int)(rect.Y + rect.Height * .875));
                    path.AddArc(rect.X, (int)(rect.Y + rect.Height * .75), rect.Width, (int)(rect.Height * 0.25), 180, -180);
                    path.CloseFigure();
                    break;
                case ScreenObjectStyle.Bullseye:
                    // The outer ellipse fills the box. Two 155-degree arcs of an inner ellipse,
                    // inset 15% per side to 70% size, are each closed into a separate figure.
                    path.AddEllipse(rect.X, rect.Y, rect.Width, rect.Height);
                    path.AddArc(
                        (int)(rect.X + rect.Width * 0.15), (int)(rect.Y + rect.Height * 0.15),
                        (int)(rect.Width * 0.7), (int)(rect.Height * 0.7),
                        245, 155);
                    path.CloseFigure();
                    path.AddArc(
                        (int)(rect.X + rect.Width * 0.15), (int)(rect.Y + rect.Height * 0.15),
                        (int)(rect.Width * 0.7), (int)(rect.Height * 0.7),
                        65, 155);
                    path.CloseFigure();
                    break;
            }
            return path;
        }

        /// <summary>
        /// Draws the outline dotted, one pixel wide and black, from points in the same
        /// first-absolute-then-offset form. The path is left open.
        /// </summary>
        public void DrawPolyLine(Graphics g, List<Point> points)
        {
            GraphicsPath path = CreatePolyPath(points, ScreenObjectStyle.Polyline);

            using(Pen polyPen = new Pen(Color.Black, 1))
            {
                polyPen.DashStyle = DashStyle.Dot;
                g.DrawPath(polyPen, path);
            }
        }

        /// <summary>
        /// Draws a bevelled rectangle border thick pixels wide from a highlight color and a shadow
        /// color. middleColor lies a quarter of the way from high to shad, and middleColor2 lies
        /// halfway. With white and black these come to 192 and 127 per channel.
        /// </summary>
        public void Draw3DRectFrame(Graphics graphics, Rectangle rect, short thick, bool bRaised, Color high, Color shad)
        {
            Color middleColor = Color.FromArgb(high.R + (shad.R - high.R) / 4, high.G + (shad.G - high.G) / 4, high.B + (shad.B - high.B) / 4);
            Color middleColor2 = Color.FromArgb(shad.R + (high.R - shad.R) / 2, shad.G + (high.G - shad.G) / 2, shad.B + (high.B - shad.B) / 2);    
            // Width 1: top and left use one color, bottom and right the other, and bRaised swaps
            // them.
            if(thick == 1)
            {
                Pen pen = new Pen(bRaised ? shad : high, thick);
                graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
                graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                
                Pen pen2 = new Pen(bRaised ? high : shad, thick);
                graphics.DrawLine(pen2, rect.Right, rect.Top + 1, rect.Right, rect.Bottom);
                graphics.DrawLine(pen2, rect.Right, rect.Bottom, rect.Left, rect.Bottom);
            }
            else if(thick == 2)
            {
                // Width 2: two nested one-pixel rings. Each side's pen is picked by bRaised from
                // the two end colors and the two in-between colors.
                Pen colorUL = new Pen(bRaised ? middleColor2 : high, 1);
                graphics.DrawLine(colorUL, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
                graphics.DrawLine(colorUL, rect.Left, rect.Top, rect.Right - 1, rect.Top);

                Pen colorInUL = new Pen(bRaised ? shad : middleColor, 1);
                graphics.DrawLine(colorInUL, rect.Left + 1, rect.Bottom - 2, rect.Left + 1, rect.Top + 1);
                graphics.DrawLine(colorInUL, rect.Left + 1, rect.Top + 1, rect.Right - 2, rect.Top + 1);

                Pen colorInDR = new Pen(bRaised ? middleColor : middleColor2, 1);
                graphics.DrawLine(colorInDR, rect.Left + 1, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                graphics.DrawLine(colorInDR, rect.Right - 1, rect.Bottom - 1, rect.Right - 1, rect.Top + 1);

                Pen colorDR = new Pen(bRaised ? high : shad, 1);
                graphics.DrawLine(colorDR, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                graphics.DrawLine(colorDR, rect.Right, rect.Bottom, rect.Right, rect.Top);
            }
            else
            {
                // Any other width, zero included, draws four gradient lines of the full width, one
                // per side. Each line is placed from a rectangle shifted by the inward or outward
                // part of the border.
                float[] colors = new float[] { 0f, .33f, 1f };
                float[] positions = new float[] { 0f, .5f, 1f };
                // The width splits evenly between outward and inward. Example: thick 5 gives
                // outward 2, inward 3 after the adjustment below, and sizeAdjust -1, which shrinks
                // each rectangle by one pixel.
                int inwardBorder = thick / 2;
                int outwardBorder = inwardBorder;
                int sizeAdjust = 0;
                // Adjust the border width to the left or right depending on how wide the borders are.
                if(inwardBorder + outwardBorder < thick)
                {
                    inwardBorder++;
                    sizeAdjust--;
                }

                // Need to offset each frame because of the width of the border.
                Rectangle upperLeftHL = new Rectangle(rect.X - outwardBorder, rect.Y, rect.Width + sizeAdjust, rect.Height + sizeAdjust);
                LinearGradientBrush brushUL = new LinearGradientBrush(upperLeftHL, high, middleColor, LinearGradientMode.Horizontal);
                brushUL.Blend.Factors = colors;
                brushUL.Blend.Positions = positions;
                Pen colorUL = new Pen(brushUL, thick);
                graphics.DrawLine(colorUL, upperLeftHL.Left, upperLeftHL.Top, upperLeftHL.Right, upperLeftHL.Top);

                Rectangle lowerLeftHL = new Rectangle(rect.X, rect.Y + inwardBorder, rect.Width + sizeAdjust, rect.Height + sizeAdjust);
                LinearGradientBrush brushLL = new LinearGradientBrush(lowerLeftHL, high, middleColor, LinearGradientMode.Vertical);
                brushLL.Blend.Factors = colors;
                brushLL.Blend.Positions = positions;
                Pen colorLL = new Pen(brushLL, thick);
                graphics.DrawLine(colorLL, lowerLeftHL.Left, lowerLeftHL.Top, lowerLeftHL.Left, lowerLeftHL.Bottom);

                Rectangle lowerRightSh = new Rectangle(rect.X + inwardBorder, rect.Y, rect.Width + sizeAdjust, rect.Height + sizeAdjust);
                LinearGradientBrush brushLR = new LinearGradientBrush(lowerRightSh, middleColor, shad, LinearGradientMode.Horizontal);
                brushLR.Blend.Factors = colors;
                brushLR.Blend.Positions = positions;
                Pen colorLR = new Pen(brushLR, thick);
                graphics.DrawLine(colorLR, lowerRightSh.Left, lowerRightSh.Bottom, lowerRightSh.Right, lowerRightSh.Bottom);

                Rectangle upperRightSh = new Rectangle(rect.X, rect.Y - outwardBorder, rect.Width + sizeAdjust, rect.Height + sizeAdjust);
                LinearGradientBrush brushUR = new LinearGradientBrush(upperRightSh, middleColor, shad, LinearGradientMode.Vertical);
                brushUR.Blend.Factors = colors;
                brushUR.Blend.Positions = positions;
                Pen colorUR = new Pen(brushUR, thick);
                graphics.DrawLine(colorUR, upperRightSh.Right, upperRightSh.Top, upperRightSh.Right, upperRightSh.Bottom);
            }
        }

        /// <summary>
        /// Overlays the state's hatch pattern on the filled shape. Nothing is drawn for Polyline
        /// style, invisible states or ISNone. rect arrives as a copy, so shrinking it here does not
        /// affect the caller.
        /// </summary>
        public void DrawHatch(Graphics graphics, ISScreenObject screenObject, int stateIndex, Rectangle rect, GraphicsPath path)
        {
            if(screenObject.Style == ScreenObjectStyle.Polyline)
                return;

            ObjectState state = screenObject.States[stateIndex];
            if(state.IsInvisible)
                return;

            if(state.HatchStyle != HatchStyles.ISNone)
            {
                // Keeps the hatch inside the border. Box shapes are rebuilt from rect shrunk by
                // the outside border width, and Rectangle style also subtracts the middle and
                // inside widths; poly objects keep the passed path. Example: borders of 2, 3 and 1
                // on a Rectangle shrink a 100 by 60 box by 6 per side, to 88 by 48.
                int insetAdjust = state.OutsideBorderWidth;
                if(screenObject.Style == ScreenObjectStyle.Rectangle)
                    insetAdjust += state.MiddleBorderWidth + state.InsideBorderWidth;
                if(!(screenObject is ISPolyScreenObject))
                {
                    rect.Inflate(-insetAdjust, -insetAdjust);
                    path = CreatePath(screenObject.Style, rect);
                }
                // The stored hatch value is lowered by one before the cast to HatchStyle. The
                // background color is fully transparent, so the fill underneath stays visible.
                HatchBrush brush = new HatchBrush((HatchStyle)state.HatchStyle - 1,
                    GetColor(state.HatchColor), Color.FromArgb(0, 0, 0, 0));
                graphics.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Paints the body of one object in one state: background fill, then hatch, then border.
        /// rect is the object's box, already offset by the caller. isDepressed swaps raised and
        /// sunken for the gradient outline of non-rectangle shapes, and isDrawFrameOnly skips the
        /// background fill.
        /// </summary>
        public void DrawFrame(Graphics graphics, Rectangle rect, ISScreenObject screenObject, int stateIndex, bool isDepressed, bool isDrawFrameOnly)
        {
            // Gradients are sized to the shared rectangle field set by SetupDrawing. Poly objects
            // use their repaint area instead, because SetupDrawing leaves that field untouched for
            // them.
            Rectangle invalidRect = rectangle;
            GraphicsPath path = CreatePath(screenObject.Style, rect);
            if(screenObject is ISPolyScreenObject)
            {
                // Poly shapes are traced from their region rather than from rect, using the
                // editing copy while selected.
                path = CreatePolyPath(selectedItems.Contains(screenObject) ? screenObject.TempRegion : screenObject.DrawingRegion, screenObject.Style);
                invalidRect = GetInvalidRectangle(screenObject);
            }

            if(screenObject.IsInvisible(stateIndex)) // Don't show invisible objects
            {
                // With ShowHidden set, a hidden object is shown as a 3-pixel magenta outline of
                // its shape; otherwise nothing is drawn.
                if(ShowHidden)
                {
                    Pen pen = new Pen(Color.Magenta, 3);
                    graphics.DrawPath(pen, path);
                }
                return;
            }

            // don't paint background if style is invisible.
            if(screenObject.Style == ScreenObjectStyle.Invisible)
                return;

            bool isLineLike = (screenObject.Style == ScreenObjectStyle.Polygon || screenObject.Style == ScreenObjectStyle.Polyline);

            ObjectState state = screenObject.States[stateIndex];
            bool isInsideRaised = state.IsInsideRaised;
            bool isOutsideRaised = state.IsOutsideRaised;

            // Depressed drawing inverts the raised flags. The 3D outline of non-rectangle shapes
            // reads the inverted inside flag, while Rectangle frames read the state's own flags.
            if(isDepressed)
            {
                isInsideRaised = !isInsideRaised;
                isOutsideRaised = !isOutsideRaised;
            }

            // paint background
            if(state.FillStyle != FillStyles.None && screenObject.Style != ScreenObjectStyle.Polyline && !isDrawFrameOnly)
            {
                Brush brush = null;
                // Polyline style and frame-only draws never get a fill. A fill style not handled
                // below leaves brush null, and nothing is filled.
                switch(state.FillStyle)
                {
                    case FillStyles.Solid:
                        brush = new SolidBrush(GetColor(state.InteriorColor));
                        break;
                    case FillStyles.Gradient:
                        // Every gradient style other than HalfRainbow becomes a linear gradient
                        // from the interior color to the gradient color. Horizontal is the default
                        // direction, and the vertical and diagonal styles switch it.
                        if(state.GradientStyle != GradientStyles.HalfRainbow)
                        {
                            LinearGradientMode gradientMode = LinearGradientMode.Horizontal;
                            switch(state.GradientStyle)
                            {
                                case GradientStyles.VerticalReversed:
                                case GradientStyles.Vertical:
                                    gradientMode = LinearGradientMode.Vertical;
                                    break;
                                case GradientStyles.ForwardDiagonalReversed:
                                case GradientStyles.ForwardDiagonal:
                                    gradientMode = LinearGradientMode.ForwardDiagonal;
                                    break;
                                case GradientStyles.BackwardDiagonalReversed:
                                case GradientStyles.BackwardDiagonal:
                                    gradientMode = LinearGradientMode.BackwardDiagonal;
                                    break;
                            }
                            LinearGradientBrush gBrush = new LinearGradientBrush(invalidRect, GetColor(state.InteriorColor), GetColor(state.GradientColor), gradientMode);
                            // Reversed styles use factors 0, 1, 0 at positions 0, 0.5, 1. The
                            // start color then shows at both ends, and the end color peaks in the
                            // middle.
                            if(state.GradientStyle == GradientStyles.HorizontalReversed
                                || state.GradientStyle == GradientStyles.VerticalReversed
                                || state.GradientStyle == GradientStyles.ForwardDiagonalReversed
                                || state.GradientStyle == GradientStyles.BackwardDiagonalReversed)
                            {
                                Blend blend = new Blend(3);
                                blend.Factors = new float[] { 0f, 1f, 0f };
                                blend.Positions = new float[] { 0f, 0.5f, 1f };
                                gBrush.Blend = blend;
                            }
                            brush = gBrush;
                        }
                        else
                        {
                            // HalfRainbow fills from the interior color at the center of rect out
                            // to the gradient color at its edges.
                            GraphicsPath gPath = new GraphicsPath(FillMode.Alternate);
                            gPath.AddRectangle(rect);
                            PathGradientBrush pBrush = new PathGradientBrush(gPath);
                            pBrush.CenterColor = GetColor(state.InteriorColor);
                            pBrush.SurroundColors = new Color[] { GetColor(state.GradientColor) };
                            brush = pBrush;
                        }
                        break;
                    case FillStyles.Image:
                        // A missing texture, an image that fails to load, or any exception while
                        // building the brush falls back to a solid interior fill. Exceptions are
                        // logged through the client manager.
                        try
                        {
                            if(state.Texture != null)
                            {
                                Image image = GetImage(state.Texture);
                                if(image != null)
                                    brush = new TextureBrush(image, WrapMode.Tile);
                            }
                        }
                        catch(Exception ex)
                        {
                            Session.ClientManager.OutputDebug("ISDraw.DrawFrame.TextureFill exception, ", ex.ToString());
                        }
                        if(brush == null)
                            brush = new SolidBrush(GetColor(state.InteriorColor));
                        break;
                }
                if(brush != null)
                    graphics.FillPath(brush, path);
            }
            
            // The hatch goes over the fill and under the border.
            DrawHatch(graphics, screenObject, stateIndex, rect, path);

            if(screenObject.Style != ScreenObjectStyle.Invisible)
            {
                // Rectangle style has up to three nested borders: a 3D outside frame, a flat
                // middle band in the interior color, and a 3D inside frame. Each is drawn inside
                // the previous one by shrinking rect.
                if(screenObject.Style == ScreenObjectStyle.Rectangle)
                {
                    // draw frame
                    Draw3DRectFrame(graphics, rect, state.OutsideBorderWidth, state.IsOutsideRaised, GetColor(state.HighlightColor), GetColor(state.ShadowColor));

                    rect.Inflate(-state.OutsideBorderWidth, -state.OutsideBorderWidth);

                    // draw inside borders if style == rectangle.
                    if(screenObject.Style == ScreenObjectStyle.Rectangle)
                    {
                        if(state.MiddleBorderWidth != 0)
                        {
                            // The band is stroked with a pen as wide as the border, so its
                            // rectangle is inset by half the width and shrunk by the rest. Width 3
                            // gives inset 1 and reduction 2; width 4 gives inset 2 and reduction
                            // 3.
                            int outerInset = state.MiddleBorderWidth / 2;
                            int extraPixels = outerInset + (state.MiddleBorderWidth - 1) / 2;
                            Rectangle middleRect = new Rectangle(rect.X + outerInset, rect.Y + outerInset, rect.Width - extraPixels, rect.Height - extraPixels);
                            Pen pen = new Pen(GetColor(state.InteriorColor), state.MiddleBorderWidth);
                            graphics.DrawRectangle(pen, middleRect);
                            rect.Inflate(-state.MiddleBorderWidth, -state.MiddleBorderWidth);
                        }

                        if(state.InsideBorderWidth != 0)
                        {
                            Draw3DRectFrame(graphics, rect, state.InsideBorderWidth, state.IsInsideRaised, GetColor(state.HighlightColor), GetColor(state.ShadowColor));
                            rect.Inflate(-state.InsideBorderWidth, -state.InsideBorderWidth);
                        }
                    }
                }
                else if(state.OutsideBorderWidth != 0) // draw frame
                {
                    // Other shapes get a single outline, and only when the outside border width is
                    // nonzero.
                    Pen pen;
                    // 3D style strokes with a diagonal gradient whose end colors swap with the
                    // inside-raised flag. Plain style strokes in the highlight color.
                    if(state.Is3DStyle)
                    {
                        LinearGradientBrush brush = new LinearGradientBrush(rect,
                            isInsideRaised ? GetColor(state.ShadowColor) : GetColor(state.HighlightColor),
                            isInsideRaised ? GetColor(state.HighlightColor) : GetColor(state.ShadowColor),
                            LinearGradientMode.ForwardDiagonal);
                        brush.Blend.Factors = new float[] { 0, 0.33f, 1 };
                        brush.Blend.Positions = new float[] { 0, 0.5f, 1 };
                        pen = new Pen(brush, state.OutsideBorderWidth);
                    }
                    else
                    {
                        pen = new Pen(GetColor(state.HighlightColor), state.OutsideBorderWidth);
                    }
                    // Poly objects may dash their outline; any other line style keeps the pen
                    // solid.
                    if(screenObject is ISPolyScreenObject)
                    {
                        switch(((ISPolyScreenObject)screenObject).LineStyle)
                        {
                            case PolyLineStyle.Dash:
                                pen.DashStyle = DashStyle.Dash;
                                break;
                            case PolyLineStyle.Dot:
                                pen.DashStyle = DashStyle.Dot;
                                break;
                            case PolyLineStyle.DashDot:
                                pen.DashStyle = DashStyle.DashDot;
                                break;
                            case PolyLineStyle.DashDotDot:
                                pen.DashStyle = DashStyle.DashDotDot;
                                break;
                        }
                    }
                    graphics.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// Walks the object tree and creates a hosted control for each accessible custom-control
        /// object. Each control is sized and placed at the object's rectangle with no offset,
        /// recorded in customControls (overwriting any existing entry for that object) and added to
        /// the container. Children are visited even when their parent is not accessible.
        /// </summary>
        public void CreateCustomControls(ISObject target, Control control, Dictionary<ISScreenObject, CustomControl> customControls)
        {
            if(Session.HasAccess(target) && target is ISScreenObject && ((ISScreenObject)target).IsCustomControl)
            {
                // create the control
                CustomControl ctrl = CreateCustomControl((ISScreenObject)target);
                if(ctrl != null)
                {
                    ctrl.RegisterEventHandlers(ctrl);

                    Rectangle rect = GetRectangle((ISScreenObject)target);
                    ctrl.Size = new Size(rect.Width, rect.Height);
                    ctrl.Location = new Point(rect.Left, rect.Top);

                    customControls[(ISScreenObject)target] = ctrl;
                    control.Controls.Add(ctrl);
                }
            }
            foreach(ISObject obj in target)
                CreateCustomControls(obj, control, customControls);
        }

        /// <summary>
        /// Draws one object and, recursively, its children, shifted by offset. overrideState forces
        /// a state index instead of the current one, and dbGridControl limits painting to field
        /// displays bound to that grid. Custom-control objects are shown through hosted controls
        /// instead of being painted.
        /// </summary>
        public void Draw(ISScreenObject screenObject, Graphics g, Control control, Dictionary<ISScreenObject, CustomControl> customControls,
            Point offset, int overrideState = -1, ISDBGridControl dbGridControl = null)
        {
            // Don't draw inaccessible objects
            if(!Session.HasAccess(screenObject))
                return;

            // A link paints the shared object's background color, then draws the shared object's
            // children at the link's position plus offset. It then returns, so the link's own
            // child list is not walked.
            if(screenObject is ISSharedScreenObjectLink)
            {
                ISSharedScreenObjectLink link = (ISSharedScreenObjectLink)screenObject;
                Rectangle linkRect = GetRectangle(link);
                if(!link.SharedScreenObject.InvisibleBackground)
                {
                    using(SolidBrush brush = new SolidBrush(GetColor(link.SharedScreenObject.BackgroundColor)))
                        g.FillRectangle(brush, new Rectangle(linkRect.X + offset.X, linkRect.Y + offset.Y, linkRect.Width, linkRect.Height));
                }
                Point linkOffset = new Point((int)link.Left + offset.X, (int)link.Top + offset.Y);
                // The shared object stays locked while its children are drawn, so other code
                // locking it waits until they are done.
                lock(link.SharedScreenObject)
                {
                    foreach(ISScreenObject child in link.SharedScreenObject)
                        Draw(child, g, control, customControls, linkOffset, -1, dbGridControl);
                }

                // Handles for a link use its box without the offset.
                if(selectedItems != null && selectedItems.Contains(link))
                {
                    rectangle = linkRect;
                    DrawHandles(link, g);
                }
                return;
            }

            // don't draw outside of the dbGridControl
            if(dbGridControl == null || (screenObject is ISDBFieldDisplay && ((ISDBFieldDisplay)screenObject).DBGrid == dbGridControl))
            {
                // This painting block runs only when no grid filter is set or the object is a
                // field display of that grid. The child loop at the end runs in either case.
                Rectangle rect = GetRectangle(screenObject);
                rect.Offset(offset);

                // Controls are created once and then reused from the dictionary. Size and location
                // are set only at creation, so later offsets do not move a control. The return
                // skips both the painted body and the children.
                if(screenObject.IsCustomControl && control != null && customControls != null)
                {
                    CustomControl ctrl;
                    if(customControls.ContainsKey(screenObject))
                    {
                        ctrl = customControls[screenObject];
                    }
                    else
                    {
                        ctrl = CreateCustomControl(screenObject);
                        if(ctrl != null)
                        {
                            ctrl.RegisterEventHandlers(ctrl);
                            ctrl.Size = new Size(rect.Width, rect.Height);
                            ctrl.Location = new Point(rect.Left, rect.Top);
                            customControls[screenObject] = ctrl;
                        }
                    }
                    // An object of a kind that has no control is not drawn.
                    if(ctrl != null && !control.Controls.Contains(ctrl))
                        control.Controls.Add(ctrl);

                    if(selectedItems != null && selectedItems.Contains(screenObject))
                    {
                        rectangle = GetRectangle(screenObject);
                        rectangle.Offset(offset);
                        DrawHandles(screenObject, g);
                    }
                    return;
                }

                SetupDrawing(screenObject, offset);

                // An out-of-range index falls back to state 0. While flashing, FlashToState names
                // a 1-based target state: a value of 3 switches to index 2, and 0 means no switch.
                int stateIndex = overrideState == -1 ? screenObject.CurrentState : overrideState;
                if(stateIndex >= screenObject.States.Count)
                    stateIndex = 0;
                if(screenObject.FlashOn && screenObject.States[stateIndex].FlashToState != 0)
                    stateIndex = screenObject.States[stateIndex].FlashToState - 1;
                ObjectState state = screenObject.States[stateIndex];

                System.Drawing.Drawing2D.GraphicsState sgState = null;
                // The object is drawn around the origin: the transform rotates, then moves the
                // origin to the object's center, and both rect and the shared rectangle are
                // recentered on it. RotateTransform takes degrees. ResetTransform drops any
                // transform the caller had set until the saved state is restored after the handles
                // are drawn.
                if(state.RotationAngle != 0)
                {
                    sgState = g.Save();
                    g.ResetTransform();
                    g.RotateTransform((float)state.RotationAngle);
                    int centerX = rect.X + rect.Width / 2;
                    int centerY = rect.Y + rect.Height / 2;
                    g.TranslateTransform(centerX, centerY, System.Drawing.Drawing2D.MatrixOrder.Append);
                    rectangle.Offset(-centerX, -centerY);
                    rect.Offset(-centerX, -centerY);
                }

                // offset a poly object by moving its first point
                if(screenObject is ISPolyScreenObject)
                {
                    // Poly paths come from DrawingRegion rather than rect, so the offset is
                    // applied by shifting the absolute first point. It is shifted back once the
                    // frame and alarm markers are drawn.
                    if(offset.X != 0 || offset.Y != 0)
                    {
                        // move just the first point.
                        screenObject.DrawingRegion[0] = new System.Windows.Point(screenObject.DrawingRegion[0].X + offset.X, screenObject.DrawingRegion[0].Y + offset.Y);
                    }
                }

                // draw the screen object
                DrawFrame(g, rect, screenObject, stateIndex, false, false);

                if(screenObject is ISPolyScreenObject)
                {
                    // The first point already carries the offset, so the markers get none more.
                    DrawAlarmLocations((ISPolyScreenObject)screenObject, g, Point.Empty);

                    if(offset.X != 0 || offset.Y != 0)
                    {
                        // move it back
                        screenObject.DrawingRegion[0] = new System.Windows.Point(screenObject.DrawingRegion[0].X - offset.X, screenObject.DrawingRegion[0].Y - offset.Y);
                    }
                }

                Image image = null;
                // A field display's image comes from the current Row as a byte array; an empty
                // array or a non-byte value leaves no image. Other objects use the state's image
                // through the cache.
                if(screenObject is ISDBFieldDisplay)
                {
                    object imageBytes = ((ISDBFieldDisplay)screenObject).GetDisplayValue(Columns, Row);
                    if(imageBytes != null && (imageBytes is byte[]) && ((byte[])imageBytes).Length > 0)
                    {
                        // A copy, which does not depend on the stream closed here; it is
                        // disposed once drawn.
                        using(MemoryStream stream = new MemoryStream((byte[])imageBytes))
                        using(Image streamed = Image.FromStream(stream))
                            image = new Bitmap(streamed);
                    }
                }
                else if(state.Image != null)
                {
                    image = GetImage(state.Image);
                }
                if(image != null)
                {
                    Rectangle drawRect = rect;
                    // Without Stretch, the image keeps its aspect ratio and is centered along the
                    // spare dimension. Example: a 100 by 100 image in a 200 by 100 box gives
                    // ratio1 1 and ratio2 2, so it is drawn 100 wide, starting 50 pixels in.
                    if(!state.Stretch)
                    {
                        float ratio1 = (float)rect.Height / image.Height;
                        float ratio2 = (float)rect.Width / image.Width;
                        if(ratio1 > ratio2)
                        {
                            int newHeight = (int)(image.Height * ratio2);
                            drawRect = new Rectangle(rect.X, rect.Y + (rect.Height - newHeight) / 2, rect.Width, newHeight);
                        }
                        else
                        {
                            int newWidth = (int)(image.Width * ratio1);
                            drawRect = new Rectangle(rect.X + (rect.Width - newWidth) / 2, rect.Y, newWidth, rect.Height);
                        }
                    }
                    g.DrawImage(image, drawRect);
                    // Only the per-draw copy from a field display is disposed; cached images stay
                    // in Images.
                    if(screenObject is ISDBFieldDisplay)
                        image.Dispose();
                }
                else if(!(screenObject is ISDBFieldDisplay) && state.Image != null)
                {
                    // A state image that did not load is marked with a red diagonal cross over the
                    // area GetRectangle returns.
                    using(System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross,
                            System.Drawing.Color.Red, System.Drawing.Color.FromArgb(0, 0, 0, 0)))
                    {
                        using(System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                        {
                            path.AddRectangle(GetRectangle(screenObject));
                            g.FillPath(brush, path);
                        }
                    }
                }

                // A label object's text wins over the plain label, and a field display's string
                // value wins over both.
                string label = state.LabelObject != null ? state.LabelObject.GetLabel() : state.Label;
                if(screenObject is ISDBFieldDisplay)
                {
                    var value = ((ISDBFieldDisplay)screenObject).GetDisplayValue(Columns, Row);
                    if(value is string)
                        label = value.ToString();
                }
                // Labels are drawn only for box styles, inside the shared rectangle, with
                // alignment taken from the state.
                if(screenObject.Style < ScreenObjectStyle.Polyline || screenObject.Style > ScreenObjectStyle.Polygon)
                {
                    SolidBrush labelBrush = new SolidBrush(GetColor(state.LabelColor));
                    StringFormat format = new StringFormat();
                    switch(state.LabelVertJust)
                    {
                        case System.Windows.VerticalAlignment.Top:
                            format.LineAlignment = StringAlignment.Near;
                            break;
                        case System.Windows.VerticalAlignment.Center:
                            format.LineAlignment = StringAlignment.Center;
                            break;
                        case System.Windows.VerticalAlignment.Bottom:
                            format.LineAlignment = StringAlignment.Far;
                            break;
                    }
                    switch(state.LabelHorizJust)
                    {
                        case System.Windows.HorizontalAlignment.Left:
                            format.Alignment = StringAlignment.Near;
                            break;
                        case System.Windows.HorizontalAlignment.Center:
                            format.Alignment = StringAlignment.Center;
                            break;
                        case System.Windows.HorizontalAlignment.Right:
                            format.Alignment = StringAlignment.Far;
                            break;
                    }
                    // The shadow copy is drawn first, shifted LabelShadowSize pixels in the chosen
                    // direction, so the label lands on top of it. An unlisted shadow style leaves
                    // the shadow directly under the text.
                    if(state.LabelShadow)
                    {
                        // adjust the label rect and draw the shadow
                        Rectangle labelRect = rectangle;
                        switch(state.LabelShadowStyle)
                        {
                            case DropShadowStyles.LeftUp:
                                labelRect.Offset(new Point(-state.LabelShadowSize, -state.LabelShadowSize));
                                break;
                            case DropShadowStyles.RightUp:
                                labelRect.Offset(new Point(state.LabelShadowSize, -state.LabelShadowSize));
                                break;
                            case DropShadowStyles.LeftDown:
                                labelRect.Offset(new Point(-state.LabelShadowSize, state.LabelShadowSize));
                                break;
                            case DropShadowStyles.RightDown:
                                labelRect.Offset(new Point(state.LabelShadowSize, state.LabelShadowSize));
                                break;
                        }
                        using(SolidBrush brush = new SolidBrush(GetColor(state.LabelShadowColor)))
                            g.DrawString(label, GetFont(state), brush, labelRect, format);
                    }
                    g.DrawString(label, GetFont(state), labelBrush, rectangle, format);
                }

                // draw the handles
                if(selectedItems != null && selectedItems.Contains(screenObject))
                {
                    DrawHandles(screenObject, g);
                }

                if(state.RotationAngle != 0)
                {
                    g.Restore(sgState);
                }
            }
            // Children are drawn after the parent, so they appear on top of it. Each uses the
            // parent's offset and its own current state.
            foreach(ISScreenObject child in screenObject)
            {
                if(Session.HasAccess(child))
                    Draw(child, g, control, customControls, offset, -1, dbGridControl);
            }
        }
       
        /// <summary>
        /// Draws the selection decoration for the object from the shared rectangle, which the
        /// caller must set first. selectedItems must not be empty, since its last entry is read.
        /// The last selected object gets solid black handles; others get white handles with black
        /// outlines.
        /// </summary>
        public void DrawHandles(ISScreenObject screenObject, Graphics g)
        {
            bool isLastSelected = selectedItems[selectedItems.Count - 1] == screenObject;
            // Rebuilding the handles here leaves the shared handles list holding those of the last
            // object drawn, which is the list HitTestHandles reads when exactly one object is
            // selected.
            SetupHandles(screenObject);

            // draw the selectRect
            Rectangle selectRect = rectangle;
            selectRect.Inflate(4, 4);
            // Box styles get a 4-pixel hatched gray frame 4 pixels outside the box. Poly styles
            // show only their vertex handles.
            if(screenObject.Style < ScreenObjectStyle.Polyline || screenObject.Style > ScreenObjectStyle.Polygon)
            {
                Pen pen = new Pen(new HatchBrush(HatchStyle.Percent25, Color.DarkGray, Color.LightGray), 4);
                g.DrawRectangle(pen, selectRect);
            }

            // draw the handles
            SolidBrush brush = new SolidBrush(isLastSelected ? Color.Black : Color.White);

            foreach(HandleStruct handle in handles)
                g.FillRectangle(brush, handle.rect);

            if(!isLastSelected)
            {
                Pen pen = new Pen(Color.Black, 1);

                foreach(HandleStruct handle in handles)
                    g.DrawRectangle(pen, handle.rect);
            }
        }

        /// <summary>
        /// Draws the object shrunk, if needed, and centered within bounds, then restores its size,
        /// borders and font. An object that already fits is drawn at full size. The object and its
        /// state hold the scaled values while the draw runs.
        /// </summary>
        public void DrawScaled(ISScreenObject screenObject, Graphics g, Control control, Dictionary<ISScreenObject, CustomControl> customControls, Rectangle bounds, int stateIndex)
        {
            double oldWidth, oldHeight;

            Rectangle rect = GetInvalidRectangle(screenObject);

            // Determine if this object needs to be scaled down to fit in the given bounds.
            bool needsScaling = (rect.Width > bounds.Width || rect.Height > bounds.Height);

            // Get scaling factor
            float scaleFactor = 1;
            // The scale comes from the repaint area, which includes rotation and selection
            // margins, and only ever shrinks. Example: a 200 by 100 area in 100 by 100 bounds
            // gives factors 1 and 0.5, so 0.5 is used.
            if(needsScaling)
            {
                float heightScaleFactor = (float)bounds.Height / rect.Height;
                float widthScaleFactor = (float)bounds.Width / rect.Width;
                scaleFactor = Math.Min(heightScaleFactor, widthScaleFactor);
            }

            Rectangle scalingRect = GetRectangle(screenObject);
            if(screenObject is ISPolyScreenObject)
            {
                // The scaling rectangle is shrunk by the outside border width.
                scalingRect.Inflate(-screenObject.States[stateIndex].OutsideBorderWidth, -screenObject.States[stateIndex].OutsideBorderWidth);
                // The scaled box is centered in bounds. The first absolute point comes from that
                // box's corner and the first point's scaled distance from the shrunk scaling
                // rectangle, and every later offset is multiplied by the factor.
                Rectangle scaledRect = new Rectangle();
                scaledRect.Size = new Size((int)(scalingRect.Size.Width * scaleFactor), (int)(scalingRect.Size.Height * scaleFactor));
                scaledRect.Location = new Point(bounds.Left + (bounds.Width - scaledRect.Width) / 2, bounds.Top + (bounds.Height - scaledRect.Height) / 2);
                System.Windows.Point origPos = new System.Windows.Point((screenObject.DrawingRegion[0].X - scalingRect.X) * scaleFactor, (screenObject.DrawingRegion[0].Y - scalingRect.Y) * scaleFactor);

                List<System.Windows.Point> scaledRegion = new List<System.Windows.Point>();
                scaledRegion.Add(new System.Windows.Point(scaledRect.Location.X - origPos.X, scaledRect.Location.Y - origPos.Y));
                for(int i = 1; i < screenObject.DrawingRegion.Count; i++)
                    scaledRegion.Add(new System.Windows.Point(screenObject.DrawingRegion[i].X * scaleFactor, screenObject.DrawingRegion[i].Y * scaleFactor));

                List<System.Windows.Point> oldRegion = screenObject.DrawingRegion;
                byte oldBorderWidth = screenObject.States[stateIndex].OutsideBorderWidth;
                screenObject.DrawingRegion = scaledRegion;
                // Casting to byte truncates, so a nonzero border that scales below 1 (such as 1
                // times 0.5) is kept at 1 pixel.
                screenObject.States[stateIndex].OutsideBorderWidth = (byte)(screenObject.States[stateIndex].OutsideBorderWidth * scaleFactor);
                if(oldBorderWidth > 0 && screenObject.States[stateIndex].OutsideBorderWidth == 0)
                    screenObject.States[stateIndex].OutsideBorderWidth = 1;

                // The scaled region and border width are swapped in only for this call and
                // restored right after. The offset is zero because the scaled region already holds
                // the target position.
                Draw(screenObject, g, control, customControls, new Point(), stateIndex);
                screenObject.DrawingRegion = oldRegion;
                screenObject.States[stateIndex].OutsideBorderWidth = oldBorderWidth;
            }
            else
            {
                oldWidth = scalingRect.Width;
                oldHeight = scalingRect.Height;
                ObjectState state = screenObject.States[stateIndex];
                byte oldInsideBorderWidth = state.InsideBorderWidth;
                byte oldMiddleBorderWidth = state.MiddleBorderWidth;
                byte oldOutsideBorderWidth = state.OutsideBorderWidth;
                // The original values are saved so they can be restored after drawing;
                // LabelFont.Size is the only font property that changes.
                double oldFontSize = state.LabelFont.Size;

                if(needsScaling)
                {
                    screenObject.Width *= scaleFactor;
                    screenObject.Height *= scaleFactor;
                    state.InsideBorderWidth = (byte)(state.InsideBorderWidth * scaleFactor);
                    state.MiddleBorderWidth = (byte)(state.MiddleBorderWidth * scaleFactor);
                    state.OutsideBorderWidth = (byte)(state.OutsideBorderWidth * scaleFactor);
                    // The label font scales by the same factor as the geometry.
                    state.LabelFont.Size = state.LabelFont.Size * scaleFactor;
                    if(oldInsideBorderWidth > 0 && state.InsideBorderWidth < 1)
                        state.InsideBorderWidth = 1;
                    if(oldMiddleBorderWidth > 0 && state.MiddleBorderWidth < 1)
                        state.MiddleBorderWidth = 1;
                    if(oldOutsideBorderWidth > 0 && state.OutsideBorderWidth < 1)
                        state.OutsideBorderWidth = 1;
                }

                // The offset moves the object's box corner onto the corner of bounds, then centers
                // by the scaled size. Example: with bounds at (0,0) sized 100 by 100, an object at
                // (50,50) scaled to 100 by 50 gets offset (-50,-25).
                Point newPoint = new Point(bounds.X - scalingRect.Left, bounds.Y - scalingRect.Top);
                newPoint.X += (bounds.Width - (int)screenObject.Width) / 2;
                newPoint.Y += (bounds.Height - (int)screenObject.Height) / 2;
                // go through the screen objects and draw them
                Draw(screenObject, g, control, customControls, newPoint, stateIndex);

                // Values are restored only when they were changed above.
                if(needsScaling)
                {
                    screenObject.Width = oldWidth;
                    screenObject.Height = oldHeight;
                    state.InsideBorderWidth = oldInsideBorderWidth;
                    state.MiddleBorderWidth = oldMiddleBorderWidth;
                    state.OutsideBorderWidth = oldOutsideBorderWidth;
                    state.LabelFont.Size = oldFontSize;
                }
            }
        }

        /// <summary>
        /// Returns the topmost accessible object under the point, or null. Children are tested last
        /// to first, before the object itself, the reverse of the order Draw paints them, so
        /// whatever is painted on top is found first. Each child must be an ISScreenObject, or the
        /// cast throws.
        /// </summary>
        public ISScreenObject HitTest(ISObject hitTestObject, Point point, bool hitTestSSOs=true)
        {
            if(Session.HasAccess(hitTestObject))
            {
                for(int i = hitTestObject.Count - 1; i >= 0; i--)
                {
                    ISScreenObject child = (ISScreenObject)hitTestObject.Children[i];
                    ISScreenObject result = HitTest(child, point, hitTestSSOs);
                    if(result != null)
                    {
                        return result;
                    }
                }

                // With hitTestSSOs false, the link itself is the result. Otherwise the point is
                // translated into each linked object's coordinates and tested there, descending
                // through nested links until a non-link object or nothing is found. A miss inside
                // the linked object gives null rather than the link.
                if(hitTestObject is ISSharedScreenObjectLink)
                {
                    ISSharedScreenObjectLink link = (ISSharedScreenObjectLink)hitTestObject;
                    Rectangle rect = GetLinkRectangle(link);
                    if(rect.Contains(point))
                    {
                        if(!hitTestSSOs)
                            return link;

                        Point linkPoint = point;
                        var sso = link as ISScreenObject;
                        while(sso != null && sso is ISSharedScreenObjectLink)
                        {
                            link = sso as ISSharedScreenObjectLink;
                            linkPoint = new Point(linkPoint.X - (int)link.Left, linkPoint.Y - (int)link.Top);
                            sso = HitTest(link.SharedScreenObject, linkPoint, false);
                        }
                        if(sso != null)
                            return sso;
                    }
                }
                else if(hitTestObject is ISPolyScreenObject)
                {
                    ISPolyScreenObject polyScreenObject = (ISPolyScreenObject)hitTestObject;
                    // Polygons are tested by their enclosed area, and polylines by the band their
                    // border width covers. Both tests use DrawingRegion, not TempRegion.
                    GraphicsPath path = CreatePolyPath(polyScreenObject.DrawingRegion, polyScreenObject.Style);
                    if(polyScreenObject.Style == ScreenObjectStyle.Polyline)
                        using(Pen pen = new Pen(Color.Black, (float)polyScreenObject.States[polyScreenObject.CurrentState].OutsideBorderWidth))
                            path.Widen(pen); // need to adjust for the border width. make it easier to be selected.
                    if(path.IsVisible(point))
                        return hitTestObject as ISScreenObject;
                }
                else if(hitTestObject is ISScreenObject)
                {
                    // Other objects are tested against their bounding box, which is TempRegion's
                    // box while they are selected.
                    Rectangle rect = GetRectangle((ISScreenObject)hitTestObject);
                    if(rect.Contains(point))
                    {
                        return (ISScreenObject)hitTestObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the handle under the point, handles.Count when the point is on a
        /// selected object but not on a handle, or -1. Handles are tested only with a single
        /// selection; with nine box handles, 9 means the whole object was hit. With several objects
        /// selected, only their boxes are tested.
        /// </summary>
        public int HitTestHandles(Point point)
        {
            if(selectedItems.Count == 1)
            {
                for(int i = 0; i < handles.Count; i++)
                {
                    HandleStruct handle = handles[i];
                    if(handle.rect.Contains(point))
                        return i;
                }
                // see if user clicked on control button (drag the whole control)
                if(GetRectangle(selectedItems[0]).Contains(point))
                    return handles.Count;
            }
            else if(selectedItems.Count > 1)
            {
                for(int i = 0; i < selectedItems.Count; i++)
                {
                    if(GetRectangle(selectedItems[i]).Contains(point))
                        return handles.Count;
                }
            }
            return -1;
        }

        /// <summary>
        /// The anchor is the first selected object, or null when nothing is selected.
        /// </summary>
        public ISScreenObject GetAnchor()
        {
            if(selectedItems.Count == 0)
            {
                return null;
            }
            return selectedItems[0];
        }

        /// <summary>
        /// Changes the selection and returns the anchor. Objects with FreezeEdit set are ignored
        /// and leave the selection unchanged. Without multi-select the selection is cleared first,
        /// so passing null clears it. With multi-select, an object that is already selected is
        /// removed instead.
        /// </summary>
        public ISScreenObject SelectObject(ISScreenObject screenObject, bool bMultiSelect)
        {
            if(screenObject == null || !screenObject.FreezeEdit)
            {
                if(!bMultiSelect)
                {
                    selectedItems.RemoveRange(0, selectedItems.Count);
                }
                else if(selectedItems.Contains(screenObject))
                {
                    selectedItems.Remove(screenObject);
                    return GetAnchor();
                }

                if(!selectedItems.Contains(screenObject) && screenObject != null)
                {
                    selectedItems.Add(screenObject);
                    // The copy means GetRectangle and DrawFrame, which read TempRegion for
                    // selected objects, start from the object's current geometry.
                    screenObject.TempRegion = ISScreenObject.CopyRegion(screenObject.DrawingRegion);
                }

                // set the invalidRect and copy the points to calculate the moves.
                if(screenObject != null)
                {
                    rectangle = GetRectangle(screenObject);
                    SetupHandles(screenObject);
                }
            }
            return GetAnchor();
        }

        /// <summary>
        /// Truncates toward zero: 3.7 becomes 3 and -3.7 becomes -3.
        /// </summary>
        public Point GetPoint(System.Windows.Point windowsPoint)
        {
            return new Point((int)windowsPoint.X, (int)windowsPoint.Y);
        }

        /// <summary>
        /// Converts each point with the same truncation, keeping order.
        /// </summary>
        public List<Point> GetRegion(List<System.Windows.Point> windowsRegion)
        {
            List<Point> drawingPoints = new List<Point>();
            foreach(var p in windowsRegion)
                drawingPoints.Add(GetPoint(p));
            return drawingPoints;
        }

        /// <summary>
        /// Exact conversion, since every int fits in a double.
        /// </summary>
        public System.Windows.Point GetPoint(Point drawingPoint)
        {
            return new System.Windows.Point(drawingPoint.X, drawingPoint.Y);
        }

        public List<System.Windows.Point> GetRegion(List<Point> drawingRegion)
        {
            List<System.Windows.Point> windowsPoints = new List<System.Windows.Point>();
            foreach(Point p in drawingRegion)
                windowsPoints.Add(GetPoint(p));
            return windowsPoints;
        }

        /// <summary>
        /// Copies alpha and the three color channels unchanged between the WPF and GDI+ color
        /// types.
        /// </summary>
        public static System.Drawing.Color GetColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        public static System.Windows.Media.Color GetColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Maps a WPF-style text format to a GDI+ font. Bold comes from FontWeights.Bold and italic
        /// from FontStyles.Oblique. The family is converted to its name string, and the size is
        /// given in points, the unit this Font constructor uses.
        /// </summary>
        public static System.Drawing.Font GetFont(TextFormat font)
        {
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if(font.Weight == System.Windows.FontWeights.Bold && font.Style == System.Windows.FontStyles.Oblique)
                style = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
            else
            {
                if(font.Weight == System.Windows.FontWeights.Bold)
                    style = System.Drawing.FontStyle.Bold;
                if(font.Style == System.Windows.FontStyles.Oblique)
                    style |= System.Drawing.FontStyle.Italic;
                if(font.Strikeout)
                    style |= System.Drawing.FontStyle.Strikeout;
                if(font.Underline)
                    style |= System.Drawing.FontStyle.Underline;
            }
            System.Windows.Media.FontFamilyConverter converter = new System.Windows.Media.FontFamilyConverter();
            return new System.Drawing.Font(converter.ConvertToString(font.Family), (float)font.Size, style);
        }
        /// <summary>
        /// Returns the GDI+ font for the state's label font.
        /// </summary>
        public static System.Drawing.Font GetFont(ObjectState state)
        {
            return GetFont(state.LabelFont);
        }

        /// <summary>
        /// Forwards a database field control's change to DBFieldControlValueChanged, keeping the
        /// original sender.
        /// </summary>
        public void FieldControlValueChanged(object sender, ValueChangedArgs args)
        {
            DBFieldControlValueChanged(sender, args);
        }

        /// <summary>
        /// Picks the hosted control type from the object's runtime type; any other object gives
        /// null, which callers treat as having no control. Database field controls are wired to
        /// FieldControlValueChanged, so their edits reach DBFieldControlValueChanged.
        /// </summary>
        public CustomControl CreateCustomControl(ISScreenObject screenObject)
        {
            if(screenObject is ISVideoDisplay)
                return VideoDisplay.CreateVideoDisplay(Session, screenObject);
            else if(screenObject is ISDBFieldControl)
            {
                var dbField = new DatabaseField(Session, screenObject, AllowPhotoEdit);
                dbField.ValueChanged += FieldControlValueChanged;
                return dbField;
            }
            else if(screenObject is ISDBGridControl)
                return new DatabaseGrid(Session, screenObject);
            else if(screenObject is ISDBSideBySideControl)
                return new DatabaseSideBySide(Session, screenObject);
            else if(screenObject is ISCardActivityControl)
                return new CardActivity(Session, screenObject);
            else if(screenObject is ISScreenListControl)
                return new ScreenList(Session, screenObject);
            return null;
        }

        /// <summary>
        /// Places alarm marker images along a poly object's path. Each alarm position within the
        /// StartMeter to EndMeter range is mapped to a distance along the total path length, and
        /// the marker is centered on the point at that distance, shifted by offset. AlarmsActive
        /// needs an entry for every alarm location; active alarms use ActiveImage, all others
        /// InactiveImage.
        /// </summary>
        public void DrawAlarmLocations(ISPolyScreenObject polyScreenObject, Graphics g, Point offset)
        {
            if(polyScreenObject.AlarmLocations == null || polyScreenObject.AlarmLocations.Count == 0)
                return;

            // The data structure used by this calculation to work is as follows:
            //
            // A poly object is defined as a series of "lines" between the offset points
            // in the DrawingRegion.  These "lines" are the segments of the poly.  To represent
            // them, I create an array with the same number of elements as the array DrawingRegion.
            // Each element of the array has an X coordinate and a Y coordinate, but like the
            // poly object itself, to find the two ends of each "line" you must traverse the 
            // array, adding together the X's and Y's, storing each one as you go.
            //
            // Each time a line is fully defined by traversing to the next element and adding,
            // compute its length and store it in another array, linesArray.  Also, create an
            // array of rectangles that defines the two ends of the segment drawn on the
            // screen, and save that in the array endPtArray.

            // The data used for the traversal is stored in the following structure:
            //    xPt = x coordinate of upper-left vertex.
            //    yPt = y coordinate of upper-left vertex.
            //    xPt2 = x coordinate of bottom-right vertex.
            //    yPt2 = y coordinate of bottom-right vertex.

            double totalLen = 0.0;
            List<double> linesArray = new List<double>();
            List<Rectangle> endPtArray = new List<Rectangle>();

            double xPt = polyScreenObject.DrawingRegion[0].X;
            double yPt = polyScreenObject.DrawingRegion[0].Y;
            // Each segment's length is the straight-line distance between its ends; an offset of 3
            // by 4 gives 5.
            for(int i = 1; i < polyScreenObject.DrawingRegion.Count; i++)
            {
                double xPt1 = xPt;
                double xPt2 = xPt1 + polyScreenObject.DrawingRegion[i].X;
                double yPt1 = yPt;
                double yPt2 = yPt1 + polyScreenObject.DrawingRegion[i].Y;

                double xDist = xPt1 - xPt2;
                double yDist = yPt1 - yPt2;

                double lineLength = Math.Sqrt((xDist * xDist) + (yDist * yDist));

                linesArray.Add(lineLength);
                // Width and Height hold the segment's end point, not a size, and are read back as
                // x2 and y2 below.
                endPtArray.Add(new Rectangle((int)xPt1, (int)yPt1, (int)xPt2, (int)yPt2));

                totalLen += lineLength;

                xPt = xPt2;
                yPt = yPt2;
            }

            // The range counts both ends, so StartMeter 0 and EndMeter 99 give 100. An alarm at 50
            // on a 300-pixel path then lands at 150 pixels.
            double meterRange = polyScreenObject.EndMeter - polyScreenObject.StartMeter + 1;

            for(int i = 0; i < polyScreenObject.AlarmLocations.Count; i++)
            {
                bool isActive = polyScreenObject.AlarmsActive[i];
                double locationInPixels = ((polyScreenObject.AlarmLocations[i] - polyScreenObject.StartMeter) / meterRange) * totalLen;
                double currentTotalLen = 0.0, currentLength = 0.0;

                xPt = polyScreenObject.DrawingRegion[0].X;
                yPt = polyScreenObject.DrawingRegion[0].Y;

                // go through the numbers to see where to draw the image (makes some use of data set up in the previous loop).
                for(int j = 0; j < linesArray.Count; j++)
                {
                    // The first segment whose running total exceeds the distance holds the marker,
                    // and the remaining distance is interpolated along it. Example: with segments
                    // of 100 and 200 pixels, a distance of 150 puts the marker a quarter of the
                    // way along the second. A distance at or beyond the total length places no
                    // marker.
                    currentLength += linesArray[j];
                    if(currentLength > locationInPixels)
                    {
                        double x1, x2, y1, y2;

                        double calculatedX = 0.0, calculatedY = 0.0, differencePixels;

                        Rectangle rect = endPtArray[j];
                        x1 = rect.Left;
                        x2 = rect.Width;
                        y1 = rect.Top;
                        y2 = rect.Height;
                        // Non-vertical segments interpolate X by the fraction and take Y from the
                        // line equation. Vertical segments interpolate Y directly, so the slope's
                        // division by zero never happens.
                        if(x1 != x2) // compute slope
                        {
                            double m = (y1 - y2) / (x1 - x2);
                            double b = (y1) - (m * x1);

                            differencePixels = System.Math.Abs(x1 - x2) * ((locationInPixels - currentTotalLen) / linesArray[j]);
                            if(x2 < x1)
                                calculatedX = x1 - differencePixels;
                            else
                                calculatedX = x1 + differencePixels;

                            calculatedY = m * calculatedX + b;
                        }
                        else
                        {
                            calculatedX = x1;
                            differencePixels = System.Math.Abs(y1 - y2) * ((locationInPixels - currentTotalLen) / linesArray[j]);
                            if(y2 < y1)
                                calculatedY = y1 - differencePixels;
                            else
                                calculatedY = y1 + differencePixels;
                        }
                        ISImage curImage = isActive ? polyScreenObject.ActiveImage : polyScreenObject.InactiveImage;
                        // With no image for this alarm state, or one that cannot be loaded, no
                        // marker is drawn.
                        if(curImage == null)
                            break;
                        Image img = GetImage(curImage);
                        if(img == null)
                            break;
                        // The image is drawn at its own size, centered on the computed point.
                        Rectangle imgrect = new Rectangle((int)(calculatedX + offset.X - img.Size.Width / 2), (int)(calculatedY + offset.Y - img.Size.Height / 2), img.Size.Width, img.Size.Height);
                        g.DrawImage(img, imgrect);

                        break;
                    }
                    currentTotalLen += linesArray[j];
                }
            }
        }

        /// <summary>
        /// One selection handle: its kind, cursor, index (the vertex index for poly handles, 0 for
        /// box handles), screen rectangle, and the four location and size values SetupHandles
        /// assigns.
        /// </summary>
        public struct HandleStruct
        {
            public HandleType type;
            public int index;
            public Rectangle rect;
            public System.Windows.Forms.Cursor cursor;
            public int locX;
            public int locY;
            public int sizeX;
            public int sizeY;

            public HandleStruct(HandleType type, System.Windows.Forms.Cursor cursor, int index, int locX, int locY, int sizeX, int sizeY, Rectangle rect)
            {
                this.type = type;
                this.cursor = cursor;
                this.index = index;
                this.locX = locX;
                this.locY = locY;
                this.sizeX = sizeX;
                this.sizeY = sizeY;
                this.rect = rect;
            }

            /// <summary>
            /// Builds a handle with the Hand cursor and an empty rectangle.
            /// </summary>
            public HandleStruct(HandleType type, int index, int locX, int locY, int sizeX, int sizeY)
            {
                this.type = type;
                this.cursor = Cursors.Hand;
                this.index = index;
                this.locX = locX;
                this.locY = locY;
                this.sizeX = sizeX;
                this.sizeY = sizeY;
                this.rect = new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Kinds of handle that SetupHandles creates; it never uses None.
        /// </summary>
        public enum HandleType : byte
        {
            None = 0,
            TopLeft = 1,
            TopCenter = 2,
            TopRight = 3,
            LeftCenter = 4,
            Middle = 5,
            RightCenter = 6,
            BottomLeft = 7,
            BottomCenter = 8,
            BottomRight = 9,
            PolyHandle = 10,
        }
    }
}
