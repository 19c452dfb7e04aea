using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Point = System.Windows.Point;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An object drawn on a screen: a shape with a list of visual states, one of which is current.
    /// Its children are screen objects too.
    /// </summary>
    /// <remarks>
    /// DrawingRegion holds the geometry. For a box shape, point 0 is the absolute top-left corner
    /// and point 1 is the size (width, height). For a poly shape, point 0 is the absolute start
    /// and every later point is an offset from the vertex before it.
    /// </remarks>
    [Serializable]
    public class ISScreenObject : ISObject
    {
        private List<ObjectState> states;
        private NodeLink<ISUserLevel> userLevel;
        private NodeLink<ISObject> hoverObject;
        private NodeLink<ISHoverText> hoverText;

        [NonSerialized]
        private List<Point> tempRegion;

        [NonSerialized]
        private bool flashOn;

        [NonSerialized]
        private DateTime lastFlashTime;

        /// <summary>
        /// Creates a 100 x 100 rectangle at the origin with one default state.
        /// </summary>
        public ISScreenObject()
        {
            this.Style = ScreenObjectStyle.Rectangle;
            this.DrawingRegion = new List<Point> { new Point(0, 0), new Point(100, 100) };
            this.States = new List<ObjectState> { new ObjectState() };
            this.Notes = string.Empty;
        }

        #region States

        /// <summary>
        /// The visual states; state 0 is the normal one.
        /// </summary>
        public List<ObjectState> States
        {
            get
            {
                return this.states;
            }

            set
            {
                this.states = value;
                this.AdoptStates();
            }
        }

        /// <summary>
        /// Index in States of the state now shown.
        /// </summary>
        [Browsable(false)]
        public int CurrentState { get; set; }

        /// <summary>
        /// Whether a flashing object now shows its flash-to state (local to this client).
        /// </summary>
        [Browsable(false)]
        public bool FlashOn
        {
            get { return this.flashOn; }
            set { this.flashOn = value; }
        }

        /// <summary>
        /// When FlashOn last changed (local to this client).
        /// </summary>
        [Browsable(false)]
        public DateTime LastFlashTime
        {
            get { return this.lastFlashTime; }
            set { this.lastFlashTime = value; }
        }

        /// <summary>
        /// True when any state is drawn rotated.
        /// </summary>
        [Browsable(false)]
        public bool HasRotatedState
        {
            get
            {
                if (this.states != null)
                {
                    foreach (ObjectState state in this.states)
                    {
                        if (state.RotationAngle != 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True when the object is hidden in the given state (or the state does not exist).
        /// </summary>
        public bool IsInvisible(int stateIndex)
        {
            if (this.states == null || stateIndex < 0 || stateIndex >= this.states.Count)
            {
                return true;
            }

            return this.states[stateIndex].IsInvisible;
        }

        #endregion

        #region Geometry

        /// <summary>
        /// The shape.
        /// </summary>
        public ScreenObjectStyle Style { get; set; }

        /// <summary>
        /// The committed geometry (see the class remarks).
        /// </summary>
        public List<Point> DrawingRegion { get; set; }

        /// <summary>
        /// The working copy of DrawingRegion while the object is selected in the design view
        /// (local to this client).
        /// </summary>
        [Browsable(false)]
        public List<Point> TempRegion
        {
            get { return this.tempRegion; }
            set { this.tempRegion = value; }
        }

        /// <summary>
        /// A copy of a region (null for null).
        /// </summary>
        public static List<Point> CopyRegion(List<Point> region)
        {
            return region == null ? null : new List<Point>(region);
        }

        /// <summary>
        /// True for the point-list shapes (Polyline, Polygon).
        /// </summary>
        private bool IsPolyStyle
        {
            get { return this.Style >= ScreenObjectStyle.Polyline && this.Style <= ScreenObjectStyle.Polygon; }
        }

        /// <summary>
        /// X of the object's first point: the left edge of a box, the start of a poly shape.
        /// </summary>
        public double Left
        {
            get
            {
                return this.DrawingRegion[0].X;
            }

            set
            {
                this.DrawingRegion[0] = new Point(value, this.DrawingRegion[0].Y);
            }
        }

        /// <summary>
        /// Y of the object's first point: the top edge of a box, the start of a poly shape.
        /// </summary>
        public double Top
        {
            get
            {
                return this.DrawingRegion[0].Y;
            }

            set
            {
                this.DrawingRegion[0] = new Point(this.DrawingRegion[0].X, value);
            }
        }

        /// <summary>
        /// Width of the box, or of the bounds of a poly shape (setting it scales the shape).
        /// </summary>
        public double Width
        {
            get
            {
                if (this.IsPolyStyle)
                {
                    double left, top, right, bottom;
                    this.GetPolyBounds(out left, out top, out right, out bottom);
                    return right - left;
                }

                return this.DrawingRegion[1].X;
            }

            set
            {
                if (this.IsPolyStyle)
                {
                    double oldWidth = this.Width;
                    if (oldWidth != 0)
                    {
                        this.ScaleOffsets(value / oldWidth, 1);
                    }
                }
                else
                {
                    this.DrawingRegion[1] = new Point(value, this.DrawingRegion[1].Y);
                }
            }
        }

        /// <summary>
        /// Height of the box, or of the bounds of a poly shape (setting it scales the shape).
        /// </summary>
        public double Height
        {
            get
            {
                if (this.IsPolyStyle)
                {
                    double left, top, right, bottom;
                    this.GetPolyBounds(out left, out top, out right, out bottom);
                    return bottom - top;
                }

                return this.DrawingRegion[1].Y;
            }

            set
            {
                if (this.IsPolyStyle)
                {
                    double oldHeight = this.Height;
                    if (oldHeight != 0)
                    {
                        this.ScaleOffsets(1, value / oldHeight);
                    }
                }
                else
                {
                    this.DrawingRegion[1] = new Point(this.DrawingRegion[1].X, value);
                }
            }
        }

        /// <summary>
        /// The bounds of the vertices of a poly shape.
        /// </summary>
        private void GetPolyBounds(out double left, out double top, out double right, out double bottom)
        {
            double x = this.DrawingRegion[0].X;
            double y = this.DrawingRegion[0].Y;
            left = right = x;
            top = bottom = y;
            for (int index = 1; index < this.DrawingRegion.Count; index++)
            {
                x += this.DrawingRegion[index].X;
                y += this.DrawingRegion[index].Y;
                left = Math.Min(left, x);
                right = Math.Max(right, x);
                top = Math.Min(top, y);
                bottom = Math.Max(bottom, y);
            }
        }

        /// <summary>
        /// Multiplies the offsets of a poly shape, keeping its start point.
        /// </summary>
        private void ScaleOffsets(double scaleX, double scaleY)
        {
            for (int index = 1; index < this.DrawingRegion.Count; index++)
            {
                Point offset = this.DrawingRegion[index];
                this.DrawingRegion[index] = new Point(offset.X * scaleX, offset.Y * scaleY);
            }
        }

        /// <summary>
        /// The screen the object is on, or null.
        /// </summary>
        [Browsable(false)]
        public ISScreen ScreenParent
        {
            get { return this.FindParent<ISScreen>(); }
        }

        #endregion

        #region Behaviour

        /// <summary>
        /// Whether the object cannot be selected on the design canvas.
        /// </summary>
        public bool FreezeEdit { get; set; }

        /// <summary>
        /// Whether a click on the object is logged.
        /// </summary>
        public bool LogOnClick { get; set; }

        /// <summary>
        /// Whether a window opened by the object is locked.
        /// </summary>
        public bool LockWindow { get; set; }

        /// <summary>
        /// Free notes.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// The user level needed to see and use the object, or null.
        /// </summary>
        public ISUserLevel UserLevel
        {
            get { return this.userLevel.Get(this); }
            set { this.userLevel.Set(value); }
        }

        /// <summary>
        /// The object whose description is shown while the mouse rests on this one, or null.
        /// </summary>
        public ISObject HoverObject
        {
            get { return this.hoverObject.Get(this); }
            set { this.hoverObject.Set(value); }
        }

        /// <summary>
        /// The hover text shown for HoverObject, or null.
        /// </summary>
        public ISHoverText HoverText
        {
            get { return this.hoverText.Get(this); }
            set { this.hoverText.Set(value); }
        }

        /// <summary>
        /// True for objects shown as a hosted control rather than drawn.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCustomControl
        {
            get { return false; }
        }

        /// <summary>
        /// True: a screen object is edited in the screen object editor rather than in a
        /// property grid.
        /// </summary>
        public override bool HasCustomUIForm
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Checks the object before it is saved; an empty list means it is valid.
        /// </summary>
        public override List<ValidationError> Validate()
        {
            List<ValidationError> errors = base.Validate();
            if (this.IsPolyStyle)
            {
                if (this.DrawingRegion == null || this.DrawingRegion.Count < 2)
                {
                    errors.Add(new ValidationError("A line or polygon needs at least two points."));
                }
            }
            else if (this.DrawingRegion == null || this.DrawingRegion.Count < 2 || this.Width <= 0 || this.Height <= 0)
            {
                errors.Add(new ValidationError("The width and height must be greater than 0."));
            }

            if (this.states == null || this.states.Count == 0)
            {
                errors.Add(new ValidationError("The object needs at least one state."));
            }
            else
            {
                for (int index = 0; index < this.states.Count; index++)
                {
                    ObjectState state = this.states[index];
                    if (string.IsNullOrWhiteSpace(state.Name))
                    {
                        errors.Add(new ValidationError(string.Format("State {0} needs a name.", index)));
                    }

                    if (state.FlashToState > this.states.Count)
                    {
                        errors.Add(new ValidationError(string.Format("State {0} flashes to a state that does not exist.", state.Name)));
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Copies another screen object into this one and takes over its states.
        /// </summary>
        public override void Update(ISObject source)
        {
            base.Update(source);
            this.AdoptStates();
        }

        /// <summary>
        /// Makes this object the owner of its states, which resolve their node references
        /// through its project.
        /// </summary>
        private void AdoptStates()
        {
            if (this.states != null)
            {
                foreach (ObjectState state in this.states)
                {
                    if (state != null)
                    {
                        state.SetOwner(this);
                    }
                }
            }
        }

        /// <summary>
        /// Takes over the deserialized states.
        /// </summary>
        [OnDeserialized]
        private void OnScreenObjectDeserialized(StreamingContext context)
        {
            this.AdoptStates();
        }
    }
}
