/*
 * Provides a modal dialog for editing how one state of a screen object looks: its border widths,
 * 3D and raised flags, highlight, shadow and hatch colors, and its fill. The constructor copies
 * the chosen state into a working ObjectState, fills the controls from it and builds the texture
 * list. Change handlers then write the controls back into that working state and repaint the
 * preview panel. Painting swaps the working state into the object only while it draws. OK writes
 * the working state into the object's state list, so Cancel leaves the object as it was. The
 * Loaded flag keeps handlers idle while the constructor fills the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using CaldaVan.UIFramework;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Dialog that edits one entry of a screen object's States list, chosen by index.
    /// </summary>
    public class StateEffects : Form
    {
        private System.ComponentModel.IContainer components;
        private Label invisibleLabel;
        private CheckBox invisible;
        private GroupBox borders;
        private CheckBox insideRaised;
        private Button shadowColor;
        private Label shadowColorLabel;
        private NumericUpDown insideWidth;
        private Label insideWidthLabel;
        /// <summary>
        /// Each color button stores its color in BackColor, and UpdateChanges reads it back from
        /// there.
        /// </summary>
        private Button highlightColor;
        private Label highlightColorLabel;
        private NumericUpDown middleWidth;
        private Label middleWidthLabel;
        private CheckBox threeDStyle;
        private Label threeDStyleLabel;
        private CheckBox outsideRaised;
        private NumericUpDown outsideWidth;
        private Label outsideWidthLabel;
        /// <summary>
        /// The preview's Paint event draws the object with the pending edits.
        /// </summary>
        private Panel preview;
        private GroupBox interior;
        private Button hatchColor;
        private Label hatchColorLabel;
        /// <summary>
        /// Index 0 is "None", and the selected index is stored in the state as a byte.
        /// </summary>
        private ComboBox hatchStyle;
        private Label hatchStyleLabel;
        private GroupBox fill;
        /// <summary>
        /// Items are ComboItem entries, with a "None" entry whose value is null at index 0,
        /// followed by the images.
        /// </summary>
        private ComboBox texture;
        private Button gradientColor2;
        private Label gradientColor2Label;
        private Button gradientColor1;
        private Label gradientColor1Label;
        /// <summary>
        /// The selected index is cast straight to GradientStyles, so the item order must match that
        /// enum.
        /// </summary>
        private ComboBox gradientStyle;
        private Label gradientStyleLabel;
        private Button solidColor;
        private Label solidColorLabel;
        private RadioButton fillTexture;
        private RadioButton fillGradient;
        private RadioButton fillSolid;
        private RadioButton fillNone;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The object whose state is edited. It only receives the edits in OnOK.
        /// </summary>
        ISScreenObject EditObject { get; set; }
        /// <summary>
        /// Working copy that the controls write into until OK commits it.
        /// </summary>
        ObjectState State { get; set; }
        int StateIndex { get; set; }
        /// <summary>
        /// False while the constructor fills the controls. OnChanged and the toggle handlers do
        /// nothing until it becomes true.
        /// </summary>
        bool Loaded { get; set; }
        SessionInfo Session { get; set; }

        /// <summary>
        /// Creates the form for editing the appearance of a screen object state.
        /// </summary>
        /// <param name="session">Session information</param>
        /// <param name="editObject">Screen object to edit</param>
        /// <param name="index">Index of the state to edit</param>
        public StateEffects(SessionInfo session, ISScreenObject editObject, int index)
        {
            // Must run first, because it creates every control that the following lines assign.
            InitializeComponent();

            // Assigning control values below raises ValueChanged, CheckedChanged and
            // SelectedIndexChanged, which are wired to OnChanged. Without this guard,
            // UpdateChanges would rebuild State from controls that are only half filled.
            Loaded = false;
            Session = session;
            EditObject = editObject;

            // Edits go to this separate instance, built with Init and then Update from the indexed
            // state, instead of to the object's own entry.
            State = new ObjectState();
            State.Init();
            State.Update(EditObject.States[index]);
            StateIndex = index;

            invisible.Checked = State.IsInvisible;
            // The designer caps each width at 10 with a default minimum of 0, so a stored width
            // outside 0 to 10 makes the Value setter throw ArgumentOutOfRangeException.
            outsideWidth.Value = State.OutsideBorderWidth;
            outsideRaised.Checked = State.IsOutsideRaised;
            middleWidth.Value = State.MiddleBorderWidth;
            insideWidth.Value = State.InsideBorderWidth;
            insideRaised.Checked = State.IsInsideRaised;
            threeDStyle.Checked = State.Is3DStyle;
            highlightColor.BackColor = ISDraw.GetColor(State.HighlightColor); 
            shadowColor.BackColor = ISDraw.GetColor(State.ShadowColor); 
            // The stored hatch style must be a valid index into the hatch list, or the setter
            // throws.
            hatchStyle.SelectedIndex = State.HatchStyle;
            hatchColor.BackColor = ISDraw.GetColor(State.HatchColor);

            fillNone.Checked = State.FillStyle == FillStyles.None;
            fillSolid.Checked = State.FillStyle == FillStyles.Solid;
            fillGradient.Checked = State.FillStyle == FillStyles.Gradient;
            fillTexture.Checked = State.FillStyle == FillStyles.Texture;
            // Both the solid color and the first gradient color show InteriorColor, because the
            // state keeps one interior color for both fill kinds.
            solidColor.BackColor = ISDraw.GetColor(State.InteriorColor);
            gradientStyle.SelectedIndex = (int)State.GradientStyle;
            gradientColor1.BackColor = ISDraw.GetColor(State.InteriorColor);
            gradientColor2.BackColor = ISDraw.GetColor(State.GradientColor);
            // Later code relies on index 0 meaning no texture and on Items.Count > 1 meaning at
            // least one image exists.
            texture.Items.Add(new ComboItem("None", null));
   
            // Application textures are listed before project textures. Either folder may be
            // absent.
            ISObject folder = Session.Project.Root_ApplicationImages.GetChild<ISObject>("Textures");
            if (folder != null)
            {
                foreach (ISImage image in folder)
                {
                    texture.Items.Add(new ComboItem(image.Name, image));
                }
            }

            folder = Session.Project.Root_ProjectImages.GetChild<ISObject>("Textures");
            if (folder != null)
            {
                foreach (ISImage image in folder)
                {
                    texture.Items.Add(new ComboItem(image.Name, image));
                }
            }

            // When nothing matches, the selection stays at 0, which is "None". A null texture
            // matches "None" the same way. With no break, an image listed twice resolves to its
            // last index.
            int textureIndex = 0;
            for (int i = 0; i < texture.Items.Count; i++)
            {
                if (((ComboItem)texture.Items[i]).Value == State.Texture)
                {
                    textureIndex = i;
                }
            }
            texture.SelectedIndex = textureIndex;
            // The Texture option is only offered when at least one image follows "None".
            fillTexture.Enabled = texture.Items.Count > 1;
            texture.Enabled = fillTexture.Checked;

            Loaded = true;

            // These handlers set the initial enabled states. Each ends in OnChanged, so State is
            // rebuilt from the controls and the preview is invalidated.
            On3DChanged(this, new EventArgs());
            OnHatchStyleChanged(this, new EventArgs());
            OnFillStyleChanged(this, new EventArgs());
            // This runs after the handlers, so style-based enabling overrides theirs. For example,
            // with a Flat object the 3D box is disabled while the middle width, inside width and
            // shadow controls are enabled whatever the 3D box shows.
            threeDStyle.Enabled = EditObject.Style != ScreenObjectStyle.Flat;

            middleWidthLabel.Enabled = EditObject.Style == ScreenObjectStyle.Flat;
            middleWidth.Enabled = EditObject.Style == ScreenObjectStyle.Flat;

            insideWidthLabel.Enabled = EditObject.Style == ScreenObjectStyle.Flat;
            insideWidth.Enabled = EditObject.Style == ScreenObjectStyle.Flat;
            insideRaised.Enabled = EditObject.Style == ScreenObjectStyle.Flat;

            shadowColorLabel.Enabled = EditObject.Style == ScreenObjectStyle.Flat;
            shadowColor.Enabled = EditObject.Style == ScreenObjectStyle.Flat;

            // Raised objects get no hatch controls.
            hatchStyleLabel.Enabled = EditObject.Style != ScreenObjectStyle.Raised;
            hatchStyle.Enabled = EditObject.Style != ScreenObjectStyle.Raised;

            hatchColorLabel.Enabled = EditObject.Style != ScreenObjectStyle.Raised;
            hatchColor.Enabled = EditObject.Style != ScreenObjectStyle.Raised;
        }

        /// <summary>
        /// Updates elements when the appearance changes
        /// </summary>
        private void UpdateChanges()
        {
            // The byte casts fit because every width is capped at 10.
            State.IsInvisible = invisible.Checked;
            State.OutsideBorderWidth = (byte)outsideWidth.Value;
            State.IsOutsideRaised = outsideRaised.Checked;
            State.MiddleBorderWidth = (byte)middleWidth.Value;
            State.InsideBorderWidth = (byte)insideWidth.Value;
            State.IsInsideRaised = insideRaised.Checked;
            State.Is3DStyle = threeDStyle.Checked;
            State.HighlightColor = ISDraw.GetColor(highlightColor.BackColor); 
            State.ShadowColor = ISDraw.GetColor(shadowColor.BackColor); 
            State.HatchStyle = (byte)hatchStyle.SelectedIndex;
            State.HatchColor = ISDraw.GetColor(hatchColor.BackColor);

            // Only the fields of the chosen fill are written, and the others keep their old
            // values. For example, switching from gradient to solid leaves GradientColor as it
            // was.
            if (fillNone.Checked)
            {
                State.FillStyle = FillStyles.None;
            }
            else if (fillSolid.Checked)
            {
                State.FillStyle = FillStyles.Solid;
                State.InteriorColor = ISDraw.GetColor(solidColor.BackColor);
            }
            else if (fillGradient.Checked)
            {
                State.FillStyle = FillStyles.Gradient;
                State.GradientStyle = (GradientStyles)(byte)gradientStyle.SelectedIndex;
                State.InteriorColor = ISDraw.GetColor(gradientColor1.BackColor);
                State.GradientColor = ISDraw.GetColor(gradientColor2.BackColor);
            }
            else
            { 
                // This branch is reached whenever no other radio button is checked.
                State.FillStyle = FillStyles.Texture;
                // The "None" entry yields a null Texture through as. A SelectedIndex of -1 would
                // make the indexer throw, and OnFillStyleChanged moves the selection to index 1
                // when Texture is picked and images exist.
                State.Texture = ((ComboItem)texture.Items[texture.SelectedIndex]).Value as ISImage;
            }
        }

        /// <summary>
        /// Updated the preview and state when any value changes.
        /// </summary>
        private void OnChanged(object sender, EventArgs e)
        {
            // Every control change flows through here, so State always mirrors the controls once
            // loading is done.
            if (Loaded)
            {
                UpdateChanges();
                preview.Invalidate();
            }
        }

        /// <summary>
        /// Edit a color
        /// </summary>
        private void OnColor(object sender, EventArgs e)
        {
            // All color buttons share this handler, and the clicked button supplies both the
            // starting color and the place to store the result.
            if (sender is Button)
            {
                Button button = sender as Button;

                ColorDialog dialog = new ColorDialog();
                dialog.AnyColor = true;
                dialog.FullOpen = true;
                dialog.AllowFullOpen = true;
                dialog.Color = button.BackColor;
                // Custom colors are shared through PropertiesForm, so they carry over between
                // color dialogs.
                dialog.CustomColors = PropertiesForm.CustomColors;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    PropertiesForm.CustomColors = dialog.CustomColors;
                    button.BackColor = dialog.Color;
                }

                dialog.Dispose();

                // Runs whether or not the dialog was accepted.
                OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Toggles the 3d settings
        /// </summary>
        private void On3DChanged(object sender, EventArgs e)
        {
            if (Loaded)
            {
                // Raised flags, middle and inside widths and the shadow color only apply when 3D
                // style is checked.
                outsideRaised.Enabled = threeDStyle.Checked;

                middleWidthLabel.Enabled = threeDStyle.Checked;
                middleWidth.Enabled = threeDStyle.Checked;

                insideRaised.Enabled = threeDStyle.Checked;
                insideWidthLabel.Enabled = threeDStyle.Checked;
                insideWidth.Enabled = threeDStyle.Checked;

                shadowColorLabel.Enabled = threeDStyle.Checked;
                shadowColor.Enabled = threeDStyle.Checked;

                OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Toggles the hatch settings
        /// </summary>
        private void OnHatchStyleChanged(object sender, EventArgs e)
        {
            if (Loaded)
            {
                // Index 0 is "None", so the hatch color is disabled when there is no hatch.
                hatchColorLabel.Enabled = hatchStyle.SelectedIndex != 0;
                hatchColor.Enabled = hatchStyle.SelectedIndex != 0;

                OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Toggles the fill settings
        /// </summary>
        private void OnFillStyleChanged(object sender, EventArgs e)
        {
            if (Loaded)
            {
                // A Raised object gets no fill controls at all.
                fillNone.Enabled = EditObject.Style != ScreenObjectStyle.Raised;
                fillSolid.Enabled = EditObject.Style != ScreenObjectStyle.Raised;
                fillGradient.Enabled = EditObject.Style != ScreenObjectStyle.Raised;
                fillTexture.Enabled = EditObject.Style != ScreenObjectStyle.Raised && texture.Items.Count > 1;

                solidColorLabel.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillSolid.Checked;
                solidColor.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillSolid.Checked;

                gradientStyleLabel.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillGradient.Checked;
                gradientStyle.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillGradient.Checked;

                gradientColor1Label.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillGradient.Checked;
                gradientColor1.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillGradient.Checked;

                gradientColor2Label.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillGradient.Checked;
                gradientColor2.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillGradient.Checked;

                texture.Enabled = (EditObject.Style != ScreenObjectStyle.Raised) && fillTexture.Checked;
                // Example: with three items, picking Texture while "None" (index 0) is selected
                // moves to index 1. That raises SelectedIndexChanged and OnChanged, then the call
                // below runs OnChanged again.
                if (fillTexture.Checked && texture.SelectedIndex < 1 && texture.Items.Count > 1)
                {
                    texture.SelectedIndex = 1;
                }

                OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Draws the test screen object
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // DrawScaled takes the object and a state index, so the working state is placed in the
            // list only for this draw.
            ObjectState temp = EditObject.States[StateIndex];
            EditObject.States[StateIndex] = State;

            Control control = sender as Control;
            ISDraw draw = new ISDraw(Session, true);
            draw.DrawScaled(EditObject, e.Graphics, control, null, control.ClientRectangle, StateIndex);

            // Restoring the original entry keeps unconfirmed edits out of the object, so Cancel
            // needs no handler.
            EditObject.States[StateIndex] = temp;
        }

        /// <summary>
        /// Updates the local instance of the state when the edit is accepted
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            // Re-reads the controls before committing. The button's DialogResult of OK closes the
            // modal dialog.
            UpdateChanges();
            EditObject.States[StateIndex] = State;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base Form
            // release the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.invisibleLabel = new System.Windows.Forms.Label();
            this.invisible = new System.Windows.Forms.CheckBox();
            this.borders = new System.Windows.Forms.GroupBox();
            this.insideRaised = new System.Windows.Forms.CheckBox();
            this.shadowColor = new System.Windows.Forms.Button();
            this.shadowColorLabel = new System.Windows.Forms.Label();
            this.insideWidth = new System.Windows.Forms.NumericUpDown();
            this.insideWidthLabel = new System.Windows.Forms.Label();
            this.highlightColor = new System.Windows.Forms.Button();
            this.highlightColorLabel = new System.Windows.Forms.Label();
            this.middleWidth = new System.Windows.Forms.NumericUpDown();
            this.middleWidthLabel = new System.Windows.Forms.Label();
            this.threeDStyle = new System.Windows.Forms.CheckBox();
            this.threeDStyleLabel = new System.Windows.Forms.Label();
            this.outsideRaised = new System.Windows.Forms.CheckBox();
            this.outsideWidth = new System.Windows.Forms.NumericUpDown();
            this.outsideWidthLabel = new System.Windows.Forms.Label();
            this.preview = new System.Windows.Forms.Panel();
            this.interior = new System.Windows.Forms.GroupBox();
            this.hatchColor = new System.Windows.Forms.Button();
            this.hatchColorLabel = new System.Windows.Forms.Label();
            this.hatchStyle = new System.Windows.Forms.ComboBox();
            this.hatchStyleLabel = new System.Windows.Forms.Label();
            this.fill = new System.Windows.Forms.GroupBox();
            this.texture = new System.Windows.Forms.ComboBox();
            this.gradientColor2 = new System.Windows.Forms.Button();
            this.gradientColor2Label = new System.Windows.Forms.Label();
            this.gradientColor1 = new System.Windows.Forms.Button();
            this.gradientColor1Label = new System.Windows.Forms.Label();
            this.gradientStyle = new System.Windows.Forms.ComboBox();
            this.gradientStyleLabel = new System.Windows.Forms.Label();
            this.solidColor = new System.Windows.Forms.Button();
            this.solidColorLabel = new System.Windows.Forms.Label();
            this.fillTexture = new System.Windows.Forms.RadioButton();
            this.fillGradient = new System.Windows.Forms.RadioButton();
            this.fillSolid = new System.Windows.Forms.RadioButton();
            this.fillNone = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.borders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.insideWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.middleWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outsideWidth)).BeginInit();
            this.interior.SuspendLayout();
            this.fill.SuspendLayout();
            this.SuspendLayout();
            // 
            // invisibleLabel
            // 
            this.invisibleLabel.AutoSize = true;
            this.invisibleLabel.Location = new System.Drawing.Point(12, 9);
            this.invisibleLabel.Name = "invisibleLabel";
            this.invisibleLabel.Size = new System.Drawing.Size(48, 13);
            this.invisibleLabel.TabIndex = 0;
            this.invisibleLabel.Text = "Invisible:";
            // 
            // invisible
            // 
            this.invisible.AutoSize = true;
            this.invisible.Location = new System.Drawing.Point(66, 8);
            this.invisible.Name = "invisible";
            this.invisible.Size = new System.Drawing.Size(15, 14);
            this.invisible.TabIndex = 1;
            this.invisible.UseVisualStyleBackColor = true;
            this.invisible.Click += new System.EventHandler(this.OnChanged);
            // 
            // borders
            // 
            this.borders.Controls.Add(this.insideRaised);
            this.borders.Controls.Add(this.shadowColor);
            this.borders.Controls.Add(this.shadowColorLabel);
            this.borders.Controls.Add(this.insideWidth);
            this.borders.Controls.Add(this.insideWidthLabel);
            this.borders.Controls.Add(this.highlightColor);
            this.borders.Controls.Add(this.highlightColorLabel);
            this.borders.Controls.Add(this.middleWidth);
            this.borders.Controls.Add(this.middleWidthLabel);
            this.borders.Controls.Add(this.threeDStyle);
            this.borders.Controls.Add(this.threeDStyleLabel);
            this.borders.Controls.Add(this.outsideRaised);
            this.borders.Controls.Add(this.outsideWidth);
            this.borders.Controls.Add(this.outsideWidthLabel);
            this.borders.Location = new System.Drawing.Point(14, 28);
            this.borders.Name = "borders";
            this.borders.Size = new System.Drawing.Size(387, 110);
            this.borders.TabIndex = 2;
            this.borders.TabStop = false;
            this.borders.Text = "Borders";
            // 
            // insideRaised
            // 
            this.insideRaised.AutoSize = true;
            this.insideRaised.Location = new System.Drawing.Point(143, 79);
            this.insideRaised.Name = "insideRaised";
            this.insideRaised.Size = new System.Drawing.Size(59, 17);
            this.insideRaised.TabIndex = 12;
            this.insideRaised.Text = "Raised";
            this.insideRaised.UseVisualStyleBackColor = true;
            this.insideRaised.CheckedChanged += new System.EventHandler(this.OnChanged);
            // 
            // shadowColor
            // 
            this.shadowColor.Location = new System.Drawing.Point(319, 73);
            this.shadowColor.Name = "shadowColor";
            this.shadowColor.Size = new System.Drawing.Size(55, 23);
            this.shadowColor.TabIndex = 11;
            this.shadowColor.UseVisualStyleBackColor = true;
            this.shadowColor.Click += new System.EventHandler(this.OnColor);
            // 
            // shadowColorLabel
            // 
            this.shadowColorLabel.AutoSize = true;
            this.shadowColorLabel.Location = new System.Drawing.Point(237, 80);
            this.shadowColorLabel.Name = "shadowColorLabel";
            this.shadowColorLabel.Size = new System.Drawing.Size(76, 13);
            this.shadowColorLabel.TabIndex = 10;
            this.shadowColorLabel.Text = "Shadow Color:";
            // 
            // insideWidth
            // 
            this.insideWidth.Location = new System.Drawing.Point(94, 76);
            this.insideWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.insideWidth.Name = "insideWidth";
            this.insideWidth.Size = new System.Drawing.Size(43, 20);
            this.insideWidth.TabIndex = 9;
            this.insideWidth.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // insideWidthLabel
            // 
            this.insideWidthLabel.AutoSize = true;
            this.insideWidthLabel.Location = new System.Drawing.Point(16, 80);
            this.insideWidthLabel.Name = "insideWidthLabel";
            this.insideWidthLabel.Size = new System.Drawing.Size(69, 13);
            this.insideWidthLabel.TabIndex = 8;
            this.insideWidthLabel.Text = "Inside Width:";
            // 
            // highlightColor
            // 
            this.highlightColor.Location = new System.Drawing.Point(319, 46);
            this.highlightColor.Name = "highlightColor";
            this.highlightColor.Size = new System.Drawing.Size(55, 23);
            this.highlightColor.TabIndex = 7;
            this.highlightColor.UseVisualStyleBackColor = true;
            this.highlightColor.Click += new System.EventHandler(this.OnColor);
            // 
            // highlightColorLabel
            // 
            this.highlightColorLabel.AutoSize = true;
            this.highlightColorLabel.Location = new System.Drawing.Point(235, 52);
            this.highlightColorLabel.Name = "highlightColorLabel";
            this.highlightColorLabel.Size = new System.Drawing.Size(78, 13);
            this.highlightColorLabel.TabIndex = 6;
            this.highlightColorLabel.Text = "Highlight Color:";
            // 
            // middleWidth
            // 
            this.middleWidth.Location = new System.Drawing.Point(94, 50);
            this.middleWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.middleWidth.Name = "middleWidth";
            this.middleWidth.Size = new System.Drawing.Size(43, 20);
            this.middleWidth.TabIndex = 5;
            this.middleWidth.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // middleWidthLabel
            // 
            this.middleWidthLabel.AutoSize = true;
            this.middleWidthLabel.Location = new System.Drawing.Point(16, 52);
            this.middleWidthLabel.Name = "middleWidthLabel";
            this.middleWidthLabel.Size = new System.Drawing.Size(72, 13);
            this.middleWidthLabel.TabIndex = 4;
            this.middleWidthLabel.Text = "Middle Width:";
            // 
            // threeDStyle
            // 
            this.threeDStyle.AutoSize = true;
            this.threeDStyle.Location = new System.Drawing.Point(319, 26);
            this.threeDStyle.Name = "threeDStyle";
            this.threeDStyle.Size = new System.Drawing.Size(15, 14);
            this.threeDStyle.TabIndex = 3;
            this.threeDStyle.UseVisualStyleBackColor = true;
            this.threeDStyle.Click += new System.EventHandler(this.On3DChanged);
            // 
            // threeDStyleLabel
            // 
            this.threeDStyleLabel.AutoSize = true;
            this.threeDStyleLabel.Location = new System.Drawing.Point(263, 26);
            this.threeDStyleLabel.Name = "threeDStyleLabel";
            this.threeDStyleLabel.Size = new System.Drawing.Size(50, 13);
            this.threeDStyleLabel.TabIndex = 3;
            this.threeDStyleLabel.Text = "3D Style:";
            // 
            // outsideRaised
            // 
            this.outsideRaised.AutoSize = true;
            this.outsideRaised.Location = new System.Drawing.Point(143, 25);
            this.outsideRaised.Name = "outsideRaised";
            this.outsideRaised.Size = new System.Drawing.Size(59, 17);
            this.outsideRaised.TabIndex = 2;
            this.outsideRaised.Text = "Raised";
            this.outsideRaised.UseVisualStyleBackColor = true;
            this.outsideRaised.CheckedChanged += new System.EventHandler(this.OnChanged);
            // 
            // outsideWidth
            // 
            this.outsideWidth.Location = new System.Drawing.Point(94, 24);
            this.outsideWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.outsideWidth.Name = "outsideWidth";
            this.outsideWidth.Size = new System.Drawing.Size(43, 20);
            this.outsideWidth.TabIndex = 1;
            this.outsideWidth.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // outsideWidthLabel
            // 
            this.outsideWidthLabel.AutoSize = true;
            this.outsideWidthLabel.Location = new System.Drawing.Point(11, 26);
            this.outsideWidthLabel.Name = "outsideWidthLabel";
            this.outsideWidthLabel.Size = new System.Drawing.Size(77, 13);
            this.outsideWidthLabel.TabIndex = 0;
            this.outsideWidthLabel.Text = "Outside Width:";
            // 
            // preview
            // 
            this.preview.Location = new System.Drawing.Point(407, 34);
            this.preview.Name = "preview";
            this.preview.Size = new System.Drawing.Size(102, 102);
            this.preview.TabIndex = 3;
            this.preview.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            // 
            // interior
            // 
            this.interior.Controls.Add(this.hatchColor);
            this.interior.Controls.Add(this.hatchColorLabel);
            this.interior.Controls.Add(this.hatchStyle);
            this.interior.Controls.Add(this.hatchStyleLabel);
            this.interior.Controls.Add(this.fill);
            this.interior.Location = new System.Drawing.Point(14, 144);
            this.interior.Name = "interior";
            this.interior.Size = new System.Drawing.Size(495, 195);
            this.interior.TabIndex = 4;
            this.interior.TabStop = false;
            this.interior.Text = "Interior";
            // 
            // hatchColor
            // 
            this.hatchColor.Location = new System.Drawing.Point(291, 159);
            this.hatchColor.Name = "hatchColor";
            this.hatchColor.Size = new System.Drawing.Size(55, 23);
            this.hatchColor.TabIndex = 22;
            this.hatchColor.UseVisualStyleBackColor = true;
            this.hatchColor.Click += new System.EventHandler(this.OnColor);
            // 
            // hatchColorLabel
            // 
            this.hatchColorLabel.AutoSize = true;
            this.hatchColorLabel.Location = new System.Drawing.Point(221, 164);
            this.hatchColorLabel.Name = "hatchColorLabel";
            this.hatchColorLabel.Size = new System.Drawing.Size(66, 13);
            this.hatchColorLabel.TabIndex = 21;
            this.hatchColorLabel.Text = "Hatch Color:";
            // 
            // hatchStyle
            // 
            this.hatchStyle.FormattingEnabled = true;
            this.hatchStyle.Items.AddRange(new object[] {
            "None",
            "Horizontal",
            "Vertical",
            "Forward Diagonal",
            "Backward Diagonal",
            "Cross",
            "Diagonal Cross",
            "5%",
            "10%",
            "20%",
            "25%",
            "30%",
            "40%",
            "50%",
            "60%",
            "70%",
            "75%",
            "80%",
            "90%",
            "Light Downward Diagonal",
            "Light Upward Diagonal",
            "Dark Downward Diagonal",
            "Dark Upward Diagonal",
            "Wide Downward Diagonal",
            "Wide Upward Diagonal",
            "Light Vertical",
            "Light Horizontal",
            "Narrow Vertical",
            "Narrow Horizontal",
            "Dark Vertical",
            "Dark Horizontal",
            "Dashed Downward Diagonal",
            "Dashed Upward Diagonal",
            "Dashed Horizontal",
            "Dashed Vertical",
            "Large Confetti",
            "Small Confetti",
            "Zig-Zag",
            "Wave",
            "Diagonal Brick",
            "Horizontal Brick",
            "Weave",
            "Plaid",
            "Divot",
            "Dotted Grid",
            "Dotted Diamond",
            "Shingle",
            "Trellis",
            "Sphere",
            "Small Grid",
            "Small CheckerBoard",
            "Large CheckerBoard",
            "Outlined Diamond",
            "Solid Diamond"});
            this.hatchStyle.Location = new System.Drawing.Point(87, 161);
            this.hatchStyle.Name = "hatchStyle";
            this.hatchStyle.Size = new System.Drawing.Size(128, 21);
            this.hatchStyle.TabIndex = 6;
            this.hatchStyle.SelectedIndexChanged += new System.EventHandler(this.OnHatchStyleChanged);
            // 
            // hatchStyleLabel
            // 
            this.hatchStyleLabel.AutoSize = true;
            this.hatchStyleLabel.Location = new System.Drawing.Point(16, 164);
            this.hatchStyleLabel.Name = "hatchStyleLabel";
            this.hatchStyleLabel.Size = new System.Drawing.Size(65, 13);
            this.hatchStyleLabel.TabIndex = 5;
            this.hatchStyleLabel.Text = "Hatch Style:";
            // 
            // fill
            // 
            this.fill.Controls.Add(this.texture);
            this.fill.Controls.Add(this.gradientColor2);
            this.fill.Controls.Add(this.gradientColor2Label);
            this.fill.Controls.Add(this.gradientColor1);
            this.fill.Controls.Add(this.gradientColor1Label);
            this.fill.Controls.Add(this.gradientStyle);
            this.fill.Controls.Add(this.gradientStyleLabel);
            this.fill.Controls.Add(this.solidColor);
            this.fill.Controls.Add(this.solidColorLabel);
            this.fill.Controls.Add(this.fillTexture);
            this.fill.Controls.Add(this.fillGradient);
            this.fill.Controls.Add(this.fillSolid);
            this.fill.Controls.Add(this.fillNone);
            this.fill.Location = new System.Drawing.Point(14, 18);
            this.fill.Name = "fill";
            this.fill.Size = new System.Drawing.Size(471, 138);
            this.fill.TabIndex = 4;
            this.fill.TabStop = false;
            this.fill.Text = "Fill";
            // 
            // texture
            // 
            this.texture.FormattingEnabled = true;
            this.texture.Location = new System.Drawing.Point(92, 97);
            this.texture.Name = "texture";
            this.texture.Size = new System.Drawing.Size(158, 21);
            this.texture.TabIndex = 20;
            this.texture.SelectedIndexChanged += new System.EventHandler(this.OnChanged);
            // 
            // gradientColor2
            // 
            this.gradientColor2.Location = new System.Drawing.Point(406, 68);
            this.gradientColor2.Name = "gradientColor2";
            this.gradientColor2.Size = new System.Drawing.Size(55, 23);
            this.gradientColor2.TabIndex = 19;
            this.gradientColor2.UseVisualStyleBackColor = true;
            this.gradientColor2.Click += new System.EventHandler(this.OnColor);
            // 
            // gradientColor2Label
            // 
            this.gradientColor2Label.AutoSize = true;
            this.gradientColor2Label.Location = new System.Drawing.Point(362, 73);
            this.gradientColor2Label.Name = "gradientColor2Label";
            this.gradientColor2Label.Size = new System.Drawing.Size(43, 13);
            this.gradientColor2Label.TabIndex = 18;
            this.gradientColor2Label.Text = "Color 2:";
            // 
            // gradientColor1
            // 
            this.gradientColor1.Location = new System.Drawing.Point(300, 68);
            this.gradientColor1.Name = "gradientColor1";
            this.gradientColor1.Size = new System.Drawing.Size(55, 23);
            this.gradientColor1.TabIndex = 17;
            this.gradientColor1.UseVisualStyleBackColor = true;
            this.gradientColor1.Click += new System.EventHandler(this.OnColor);
            // 
            // gradientColor1Label
            // 
            this.gradientColor1Label.AutoSize = true;
            this.gradientColor1Label.Location = new System.Drawing.Point(256, 73);
            this.gradientColor1Label.Name = "gradientColor1Label";
            this.gradientColor1Label.Size = new System.Drawing.Size(43, 13);
            this.gradientColor1Label.TabIndex = 16;
            this.gradientColor1Label.Text = "Color 1:";
            // 
            // gradientStyle
            // 
            this.gradientStyle.FormattingEnabled = true;
            this.gradientStyle.Items.AddRange(new object[] {
            "Horizontal",
            "Horizontal Tri-Band",
            "Vertical",
            "Vertical Tri-Band",
            "Diagonal Up",
            "Diagonal Up Tri-Ban",
            "Diagonal Down",
            "Diagonal Down Tri-Band",
            "From Center"});
            this.gradientStyle.Location = new System.Drawing.Point(129, 70);
            this.gradientStyle.Name = "gradientStyle";
            this.gradientStyle.Size = new System.Drawing.Size(121, 21);
            this.gradientStyle.TabIndex = 15;
            this.gradientStyle.SelectedIndexChanged += new System.EventHandler(this.OnChanged);
            // 
            // gradientStyleLabel
            // 
            this.gradientStyleLabel.AutoSize = true;
            this.gradientStyleLabel.Location = new System.Drawing.Point(89, 74);
            this.gradientStyleLabel.Name = "gradientStyleLabel";
            this.gradientStyleLabel.Size = new System.Drawing.Size(33, 13);
            this.gradientStyleLabel.TabIndex = 14;
            this.gradientStyleLabel.Text = "Style:";
            // 
            // solidColor
            // 
            this.solidColor.Location = new System.Drawing.Point(129, 44);
            this.solidColor.Name = "solidColor";
            this.solidColor.Size = new System.Drawing.Size(55, 23);
            this.solidColor.TabIndex = 13;
            this.solidColor.UseVisualStyleBackColor = true;
            this.solidColor.Click += new System.EventHandler(this.OnColor);
            // 
            // solidColorLabel
            // 
            this.solidColorLabel.AutoSize = true;
            this.solidColorLabel.Location = new System.Drawing.Point(89, 49);
            this.solidColorLabel.Name = "solidColorLabel";
            this.solidColorLabel.Size = new System.Drawing.Size(34, 13);
            this.solidColorLabel.TabIndex = 4;
            this.solidColorLabel.Text = "Color:";
            // 
            // fillTexture
            // 
            this.fillTexture.AutoSize = true;
            this.fillTexture.Location = new System.Drawing.Point(10, 97);
            this.fillTexture.Name = "fillTexture";
            this.fillTexture.Size = new System.Drawing.Size(61, 17);
            this.fillTexture.TabIndex = 3;
            this.fillTexture.TabStop = true;
            this.fillTexture.Text = "Texture";
            this.fillTexture.UseVisualStyleBackColor = true;
            this.fillTexture.Click += new System.EventHandler(this.OnFillStyleChanged);
            // 
            // fillGradient
            // 
            this.fillGradient.AutoSize = true;
            this.fillGradient.Location = new System.Drawing.Point(10, 72);
            this.fillGradient.Name = "fillGradient";
            this.fillGradient.Size = new System.Drawing.Size(65, 17);
            this.fillGradient.TabIndex = 2;
            this.fillGradient.TabStop = true;
            this.fillGradient.Text = "Gradient";
            this.fillGradient.UseVisualStyleBackColor = true;
            this.fillGradient.Click += new System.EventHandler(this.OnFillStyleChanged);
            // 
            // fillSolid
            // 
            this.fillSolid.AutoSize = true;
            this.fillSolid.Location = new System.Drawing.Point(10, 47);
            this.fillSolid.Name = "fillSolid";
            this.fillSolid.Size = new System.Drawing.Size(48, 17);
            this.fillSolid.TabIndex = 1;
            this.fillSolid.TabStop = true;
            this.fillSolid.Text = "Solid";
            this.fillSolid.UseVisualStyleBackColor = true;
            this.fillSolid.Click += new System.EventHandler(this.OnFillStyleChanged);
            // 
            // fillNone
            // 
            this.fillNone.AutoSize = true;
            this.fillNone.Location = new System.Drawing.Point(10, 22);
            this.fillNone.Name = "fillNone";
            this.fillNone.Size = new System.Drawing.Size(51, 17);
            this.fillNone.TabIndex = 0;
            this.fillNone.TabStop = true;
            this.fillNone.Text = "None";
            this.fillNone.UseVisualStyleBackColor = true;
            this.fillNone.Click += new System.EventHandler(this.OnFillStyleChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(166, 345);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOK);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(277, 345);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // StateEffects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 378);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.interior);
            this.Controls.Add(this.preview);
            this.Controls.Add(this.borders);
            this.Controls.Add(this.invisible);
            this.Controls.Add(this.invisibleLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StateEffects";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "StateEffects";
            this.borders.ResumeLayout(false);
            this.borders.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.insideWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.middleWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outsideWidth)).EndInit();
            this.interior.ResumeLayout(false);
            this.interior.PerformLayout();
            this.fill.ResumeLayout(false);
            this.fill.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
