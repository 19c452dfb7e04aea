using System;
using System.Collections.Generic;
using System.Windows;
using Color = System.Windows.Media.Color;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// One visual state of a screen object: when it is active, how it looks and what its actions
    /// do.
    /// </summary>
    [Serializable]
    public class ObjectState
    {
        /// <summary>
        /// The screen object whose project resolves this state's node references.
        /// </summary>
        [NonSerialized]
        private ISObject owner;

        private List<Expression> activeExpression;
        private ActionArrays actionArrays;
        private NodeLink<ISObject> hoverObject;
        private NodeLink<ISHoverText> hoverText;
        private NodeLink<ISImage> image;
        private NodeLink<ISObject> labelObject;
        private NodeLink<ISImage> texture;
        /// <summary>
        /// Creates a state with the default appearance.
        /// </summary>
        public ObjectState()
        {
            this.Init();
        }

        #region Activation

        /// <summary>
        /// The state's name, shown in the editor.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Whether this state locks the object.
        /// </summary>
        public bool IsLockObject { get; set; }

        /// <summary>
        /// The conditions that make this state active (not used for state 0).
        /// </summary>
        public List<Expression> ActiveExpression
        {
            get
            {
                return this.activeExpression;
            }

            set
            {
                this.activeExpression = value;
                this.SetOwner(this.owner);
            }
        }

        /// <summary>
        /// The state shown while flashing, one-based; 0 means the state does not flash.
        /// </summary>
        public ushort FlashToState { get; set; }

        /// <summary>
        /// The flash period in milliseconds.
        /// </summary>
        public ushort FlashRate { get; set; }

        /// <summary>
        /// The actions of this state, one list per trigger.
        /// </summary>
        public ActionArrays ActionArrays
        {
            get
            {
                return this.actionArrays;
            }

            set
            {
                this.actionArrays = value;
                this.SetOwner(this.owner);
            }
        }

        /// <summary>
        /// Horizontal position of a pop-up opened by this state.
        /// </summary>
        public int PopUpX { get; set; }

        /// <summary>
        /// Vertical position of a pop-up opened by this state.
        /// </summary>
        public int PopUpY { get; set; }

        /// <summary>
        /// The object whose description is shown while the mouse rests on the object.
        /// </summary>
        public ISObject HoverObject
        {
            get { return this.hoverObject.Get(this.owner); }
            set { this.hoverObject.Set(value); }
        }

        /// <summary>
        /// The hover text shown for HoverObject.
        /// </summary>
        public ISHoverText HoverText
        {
            get { return this.hoverText.Get(this.owner); }
            set { this.hoverText.Set(value); }
        }

        #endregion

        #region Image and label

        /// <summary>
        /// The image drawn in the object's box, or null.
        /// </summary>
        public ISImage Image
        {
            get { return this.image.Get(this.owner); }
            set { this.image.Set(value); }
        }

        /// <summary>
        /// True to stretch the image over the box; false keeps its aspect ratio.
        /// </summary>
        public bool Stretch { get; set; }

        /// <summary>
        /// Rotation of the drawing about the object's centre, in degrees.
        /// </summary>
        public double RotationAngle { get; set; }

        /// <summary>
        /// The label text, used when LabelObject is null.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// An object whose label is shown instead of Label, or null.
        /// </summary>
        public ISObject LabelObject
        {
            get { return this.labelObject.Get(this.owner); }
            set { this.labelObject.Set(value); }
        }

        /// <summary>
        /// The label's font.
        /// </summary>
        public TextFormat LabelFont { get; set; }

        /// <summary>
        /// The label's colour.
        /// </summary>
        public Color LabelColor { get; set; }

        /// <summary>
        /// Horizontal justification of the label in the box.
        /// </summary>
        public HorizontalAlignment LabelHorizJust { get; set; }

        /// <summary>
        /// Vertical justification of the label in the box.
        /// </summary>
        public VerticalAlignment LabelVertJust { get; set; }

        /// <summary>
        /// Whether the label has a drop shadow.
        /// </summary>
        public bool LabelShadow { get; set; }

        /// <summary>
        /// The direction of the label's drop shadow.
        /// </summary>
        public DropShadowStyles LabelShadowStyle { get; set; }

        /// <summary>
        /// The offset of the label's drop shadow, in pixels.
        /// </summary>
        public int LabelShadowSize { get; set; }

        /// <summary>
        /// The colour of the label's drop shadow.
        /// </summary>
        public Color LabelShadowColor { get; set; }

        #endregion

        #region Frame and fill

        /// <summary>
        /// Whether the object is hidden in this state.
        /// </summary>
        public bool IsInvisible { get; set; }

        /// <summary>
        /// Width of the outside border, in pixels.
        /// </summary>
        public byte OutsideBorderWidth { get; set; }

        /// <summary>
        /// Width of the middle border of a rectangle, in pixels.
        /// </summary>
        public byte MiddleBorderWidth { get; set; }

        /// <summary>
        /// Width of the inside border of a rectangle, in pixels.
        /// </summary>
        public byte InsideBorderWidth { get; set; }

        /// <summary>
        /// Whether the outside border is raised (otherwise sunken).
        /// </summary>
        public bool IsOutsideRaised { get; set; }

        /// <summary>
        /// Whether the inside border is raised (otherwise sunken).
        /// </summary>
        public bool IsInsideRaised { get; set; }

        /// <summary>
        /// Whether the border of a non-rectangle shape is drawn with a 3D gradient.
        /// </summary>
        public bool Is3DStyle { get; set; }

        /// <summary>
        /// The lit colour of 3D borders, and the line colour of flat ones.
        /// </summary>
        public Color HighlightColor { get; set; }

        /// <summary>
        /// The shaded colour of 3D borders.
        /// </summary>
        public Color ShadowColor { get; set; }

        /// <summary>
        /// The hatch pattern: HatchStyles.ISNone, or a GDI+ HatchStyle plus one.
        /// </summary>
        public byte HatchStyle { get; set; }

        /// <summary>
        /// The colour of the hatch pattern.
        /// </summary>
        public Color HatchColor { get; set; }

        /// <summary>
        /// How the interior is filled.
        /// </summary>
        public FillStyles FillStyle { get; set; }

        /// <summary>
        /// The solid fill colour, and the first colour of a gradient.
        /// </summary>
        public Color InteriorColor { get; set; }

        /// <summary>
        /// The direction of a gradient fill.
        /// </summary>
        public GradientStyles GradientStyle { get; set; }

        /// <summary>
        /// The second colour of a gradient.
        /// </summary>
        public Color GradientColor { get; set; }

        /// <summary>
        /// The image tiled by a texture fill.
        /// </summary>
        public ISImage Texture
        {
            get { return this.texture.Get(this.owner); }
            set { this.texture.Set(value); }
        }

        #endregion

        /// <summary>
        /// Resets every field to the default appearance: a raised grey box with a black label.
        /// </summary>
        public void Init()
        {
            this.Name = "State 0";
            this.IsLockObject = false;
            this.ActiveExpression = new List<Expression>();
            this.FlashToState = 0;
            this.FlashRate = 1000;
            this.ActionArrays = new ActionArrays();
            this.PopUpX = 0;
            this.PopUpY = 0;
            this.HoverObject = null;
            this.HoverText = null;

            this.Image = null;
            this.Stretch = false;
            this.RotationAngle = 0;
            this.Label = string.Empty;
            this.LabelObject = null;
            this.LabelFont = new TextFormat("Arial", FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, 10, false, false);
            this.LabelColor = Color.FromRgb(0, 0, 0);
            this.LabelHorizJust = HorizontalAlignment.Center;
            this.LabelVertJust = VerticalAlignment.Center;
            this.LabelShadow = false;
            this.LabelShadowStyle = DropShadowStyles.RightDown;
            this.LabelShadowSize = 2;
            this.LabelShadowColor = Color.FromRgb(128, 128, 128);

            this.IsInvisible = false;
            this.OutsideBorderWidth = 2;
            this.MiddleBorderWidth = 0;
            this.InsideBorderWidth = 0;
            this.IsOutsideRaised = true;
            this.IsInsideRaised = false;
            this.Is3DStyle = false;
            this.HighlightColor = Color.FromRgb(255, 255, 255);
            this.ShadowColor = Color.FromRgb(128, 128, 128);
            this.HatchStyle = HatchStyles.ISNone;
            this.HatchColor = Color.FromRgb(0, 0, 0);
            this.FillStyle = FillStyles.Solid;
            this.InteriorColor = Color.FromRgb(192, 192, 192);
            this.GradientStyle = GradientStyles.Horizontal;
            this.GradientColor = Color.FromRgb(255, 255, 255);
            this.Texture = null;
        }

        /// <summary>
        /// Copies every field of another state into this one. Lists and referenced objects are
        /// shared, not copied.
        /// </summary>
        public void Update(ObjectState source)
        {
            this.Name = source.Name;
            this.IsLockObject = source.IsLockObject;
            this.ActiveExpression = source.ActiveExpression;
            this.FlashToState = source.FlashToState;
            this.FlashRate = source.FlashRate;
            this.ActionArrays = source.ActionArrays;
            this.PopUpX = source.PopUpX;
            this.PopUpY = source.PopUpY;
            this.HoverObject = source.HoverObject;
            this.HoverText = source.HoverText;

            this.Image = source.Image;
            this.Stretch = source.Stretch;
            this.RotationAngle = source.RotationAngle;
            this.Label = source.Label;
            this.LabelObject = source.LabelObject;
            this.LabelFont = source.LabelFont;
            this.LabelColor = source.LabelColor;
            this.LabelHorizJust = source.LabelHorizJust;
            this.LabelVertJust = source.LabelVertJust;
            this.LabelShadow = source.LabelShadow;
            this.LabelShadowStyle = source.LabelShadowStyle;
            this.LabelShadowSize = source.LabelShadowSize;
            this.LabelShadowColor = source.LabelShadowColor;

            this.IsInvisible = source.IsInvisible;
            this.OutsideBorderWidth = source.OutsideBorderWidth;
            this.MiddleBorderWidth = source.MiddleBorderWidth;
            this.InsideBorderWidth = source.InsideBorderWidth;
            this.IsOutsideRaised = source.IsOutsideRaised;
            this.IsInsideRaised = source.IsInsideRaised;
            this.Is3DStyle = source.Is3DStyle;
            this.HighlightColor = source.HighlightColor;
            this.ShadowColor = source.ShadowColor;
            this.HatchStyle = source.HatchStyle;
            this.HatchColor = source.HatchColor;
            this.FillStyle = source.FillStyle;
            this.InteriorColor = source.InteriorColor;
            this.GradientStyle = source.GradientStyle;
            this.GradientColor = source.GradientColor;
            this.Texture = source.Texture;
        }

        /// <summary>
        /// Sets the screen object whose project resolves the node references of this state, its
        /// expressions and its actions.
        /// </summary>
        internal void SetOwner(ISObject newOwner)
        {
            this.owner = newOwner;
            if (this.activeExpression != null)
            {
                foreach (Expression expression in this.activeExpression)
                {
                    if (expression != null)
                    {
                        expression.Owner = newOwner;
                    }
                }
            }

            if (this.actionArrays != null)
            {
                this.actionArrays.SetOwner(newOwner);
            }
        }
    }
}
