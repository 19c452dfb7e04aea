/*
 * Runs a modal editor for one screen object. The editor works on a copy made by the project's
 * Clone and hands that copy to Session.SaveChanges only when OK passes validation. Object-wide
 * fields are read in OnLoad and written back in OnOK. Per-state fields move between the controls
 * and EditObject.States through the LoadState/SaveState pair, keyed by CurrentState. The Loading
 * flag is raised while code fills controls, so change handlers do not write half-loaded values
 * back or recurse into SaveState. Poly objects swap the size, image and label controls for a line
 * style and an editable point list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;
using CaldaVan.UIFramework;
using CaldaVan.CommonUtil;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using ComboBox = System.Windows.Forms.ComboBox;
using FontDialog = System.Windows.Forms.FontDialog;
using Point = System.Drawing.Point;
using PropertiesForm = CaldaVan.PropertyPageEditor.PropertiesForm;

namespace CaldaVan.DesktopClient
{
	public partial class EditScreenObject : Form
    {
		#region Properties

		public SessionInfo Session { get; set; }

		public ISScreenObject EditObject { get; set; }

		public EvaluationGrid Evaluation { get; set; }

		public ComboActionGrid Actions { get; set; }

		public UIStringTable StringTable { get; set; }

		/// <summary>
		/// Index into EditObject.States of the state shown in the State Properties group, and the
		/// index SaveState writes back to.
		/// </summary>
		public int CurrentState { get; set; }

		/// <summary>
		/// True while OnLoad or LoadState is filling controls. OnSizeChanged, OnUpdateStateDisplay
		/// and the Is3DStyle reset in OnFrameStyleChanged check it and do nothing while it is set.
		/// </summary>
		public bool Loading { get; set; }

		public bool IsPoly => EditObject is ISPolyScreenObject;

		/// <summary>
		/// Every point of the drawing region except the first, bound to pointGrid. OnOK rebuilds
		/// the region with (Left, Top) as its first point. Null for non-poly objects.
		/// </summary>
		public BindingList<FreePoint> PolyPoints { get; set; }
		#endregion

		#region Construction

		public EditScreenObject(SessionInfo session, ISScreenObject editObject)
		{
			InitializeComponent();

			// Fill one time entry fields
			Session = session;

			// All edits go to this clone, so Cancel discards them simply by not saving.
			EditObject = editObject.Project.Clone(editObject, false) as ISScreenObject;
			StringTable = new UIStringTable();
			StringTable.LoadDefaults(editObject.GetType().Assembly);

			// Populate User Levels
			editObject.GetComboValues(EditObject.GetType().GetProperty("UserLevel"), StringTable, out List<ComboItem> userLevels);
			userLevel.DisplayMember = "Name";
			userLevel.ValueMember = "Value";
			// Each ComboItem keeps its Value object, and OnLoad matches that object against
			// EditObject.UserLevel.
			for (int index = 0; index < userLevels.Count; index++)
			{
				userLevel.Items.Add(userLevels[index]);
			}

			// Fill multiple state fields
			LoadStatesGrid();

			// Setup Evaluation and ActionArray.
			Evaluation = new EvaluationGrid( session, false,
				ButtonPosition.BelowRightMost )
                                {
                                    Location = new Point(8, 45),
                                    Size = new Size(563, 141)
                                };
                stateProperties.Controls.Add(Evaluation);
			image.BackColor = PropertiesForm.DropBoxColor;
			labelObject.BackColor = PropertiesForm.DropBoxColor;

            List<ComboItem> actionTypes = new List<ComboItem>();
            actionTypes.Add(new ComboItem("Mouse Down", 0));
            actionTypes.Add(new ComboItem("Mouse Up", 1));
            actionTypes.Add(new ComboItem("Active", 2));
            actionTypes.Add(new ComboItem("Inactive", 3));
            actionTypes.Add(new ComboItem("Mouse Enter", 4));
            actionTypes.Add(new ComboItem("Mouse Leave", 5));

            Actions = new ComboActionGrid(session, EditObject, false,
				ButtonPosition.BelowRightMost, "", actionTypes, false)
                                {
                                    Location = new Point(8, 355),
                                    Size = new Size(563, 185)
                                };
                stateProperties.Controls.Add(Actions);

			// Setup data defintions
			var imageData = new PropertyData(new UIControl("Image", UIControlType.DropBox), EditObject.States[0]);
			image.Tag = imageData;
			image.Session = Session;

			var labelObjectData = new PropertyData(new UIControl("LabelObject", UIControlType.DropBox), EditObject.States[0]);
			labelObject.Tag = labelObjectData;
			labelObject.Session = Session;

			var alarmZoneData = new PropertyData(new UIControl("AlarmZone", UIControlType.DropBox), EditObject);
			alarmZone.Tag = alarmZoneData;
			alarmZone.Session = Session;
			alarmZone.TextChanged += OnAlarmZoneChanged;

			var activeImageData = new PropertyData(new UIControl("ActiveImage", UIControlType.DropBox), EditObject);
			activeImage.Tag = activeImageData;
			activeImage.Session = Session;

			var inactiveImageData = new PropertyData(new UIControl("InactiveImage", UIControlType.DropBox), EditObject);
			inactiveImage.Tag = inactiveImageData;
			inactiveImage.Session = Session;

			var hoverObjectData = new PropertyData(new UIControl("HoverObject", UIControlType.DropBox), EditObject);
			hoverObject.Tag = hoverObjectData;
			hoverObject.Session = Session;
			hoverObject.TextChanged += OnHoverObjectChanged;

			var hoverTextData = new PropertyData(new UIControl("HoverText", UIControlType.DropBox), EditObject);
			hoverText.Tag = hoverTextData;
			hoverText.Session = Session;

			var stateHoverObjectData = new PropertyData(new UIControl("HoverObject", UIControlType.DropBox), EditObject.States[0]);
			stateHoverObject.Tag = stateHoverObjectData;
			stateHoverObject.Session = Session;
			stateHoverObject.TextChanged += OnStateHoverObjectChanged;

			var stateHoverTextData = new PropertyData(new UIControl("HoverText", UIControlType.DropBox), EditObject.States[0]);
			stateHoverText.Tag = stateHoverTextData;
			stateHoverText.Session = Session;

            // Enable/Disable fields.
            widthLabel.Visible = !IsPoly;
            width.Visible = !IsPoly;
            heightLabel.Visible = !IsPoly;
            height.Visible = !IsPoly;
            imageLabel.Visible = !IsPoly;
            image.Visible = !IsPoly;
            rotationLabel.Visible = !IsPoly;
            rotation.Visible = !IsPoly;
            stretch.Visible = !IsPoly;
            labelProperties.Visible = !IsPoly;
            label.Visible = !IsPoly;
            labelObjectLabel.Visible = !IsPoly;
            labelObject.Visible = !IsPoly;
            fontButton.Visible = !IsPoly;
            shadowButton.Visible = !IsPoly;
            hJustificationLabel.Visible = !IsPoly;
            hJustification.Visible = !IsPoly;
            vJustificationLabel.Visible = !IsPoly;
            vJustification.Visible = !IsPoly;
            lineStyleLabel.Visible = IsPoly;
            lineStyle.Visible = IsPoly;
            pointGrid.Visible = IsPoly;
            addPointButton.Visible = IsPoly;
            deletePointButton.Visible = IsPoly;

			// The rest of the setup applies only to poly objects.
			if (IsPoly == false)
				return;

            location.Size = new Size(160, 217);
            frameStyle.Items.Clear();
            // The two poly items map onto ScreenObjectStyle by adding 16, so PolyLine is 16 and
            // Polygon is 17 (see OnLoad, OnOK and OnFrameStyleChanged).
            frameStyle.Items.Add("PolyLine");
            frameStyle.Items.Add("Polygon");
            PolyPoints = new BindingList<FreePoint>();
            xOffsetColumn.DataPropertyName = "X";
            yOffsetColumn.DataPropertyName = "Y";
            // The X and Y columns bind to the FreePoint properties of those names, so edits in the
            // grid land directly in PolyPoints.
            pointGrid.DataSource = PolyPoints;
        }

        #endregion

        #region Data

        /// <summary>
        /// With flashToOnly false, rebuilds the states grid as one row 50 pixels high, with one
        /// state column per state. Every cell holds the whole EditObject. Either way it rebuilds
        /// the flash-to list as "None" followed by each state name, so list index n stands for
        /// state n-1. Example: with three states and "State 2" chosen (index 3), deleting a state
        /// leaves four items minus one, so the kept index is clamped to 2.
        /// </summary>
        private void LoadStatesGrid(bool flashToOnly = false)
        {
			if (flashToOnly == false)
			{
				statesGrid.Rows.Clear();
                statesGrid.Columns.Clear();
            }

			// Clearing the items drops the selection, so the flash-to choice is put back afterwards.
			int flashTo = flashToState.SelectedIndex;
			flashToState.Items.Clear();
			flashToState.Items.Add(new ComboItem("None", 0));

			for (int index = 0; index < EditObject.States.Count; index++)
			{
				if (flashToOnly == false)
				{
					var stateColumn = new DataGridViewStateColumn(index.ToString());
					statesGrid.Columns.Add(stateColumn);
				}

				flashToState.Items.Add(new ComboItem(EditObject.States[index].Name, index + 1));
			}
			flashToState.SelectedIndex = Math.Max(0, Math.Min(flashTo, flashToState.Items.Count - 1));

			if (flashToOnly == false)
			{
				statesGrid.Rows.Add();
				statesGrid.Rows[0].Height = 50;
				for (int index = 0; index < EditObject.States.Count; index++)
				{
					var cell = (DataGridViewStateCell)statesGrid.Rows[0].Cells[index];
					cell.Value = EditObject;
				}
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Copies the object-wide fields into the controls, then shows state 0. Loading stays true
		/// until the end, so the ValueChanged and SelectedIndexChanged handlers fired by these
		/// assignments are skipped.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
        {
			Loading = true;
            int userLevelIndex = -1;
            for(int i=0; i<userLevel.Items.Count; i++)
            {
                // Both sides are typed object, so this is a reference comparison and matches only
                // the same user-level instance. If nothing matches, the index stays -1 and no
                // level is selected. If several match, the last one wins.
                if( ((ComboItem)userLevel.Items[i]).Value == (object)EditObject.UserLevel )
                {
                    userLevelIndex = i;
                }
            }

            name.Text = EditObject.Name;
            userLevel.SelectedIndex = userLevelIndex;
            id.Value = EditObject.ID;
            logWhenSelected.Checked = EditObject.LogOnClick;
            freezeEdit.Checked = EditObject.FreezeEdit;
            lockWindow.Checked = EditObject.LockWindow;
            // The cast truncates toward zero, for example 12.7 becomes 12. NumericUpDown throws if
            // the result falls outside its range of -65535 to 65535.
            xPosition.Value = (decimal)(int)EditObject.Left;
            yPosition.Value = (decimal)(int)EditObject.Top;
            notes.Text = EditObject.Notes;
            hoverObject.Value = EditObject.HoverObject;
            hoverText.Value = EditObject.HoverText;

			if (IsPoly)
            {
                ISPolyScreenObject polyObject = EditObject as ISPolyScreenObject;
                // Reverses the +16 mapping, so a Polygon style of 17 selects index 1.
                frameStyle.SelectedIndex = (int)polyObject.Style - 16;
                lineStyle.SelectedIndex = (int)polyObject.LineStyle;
                PolyPoints.Clear();

                // Starts at 1 because element 0 is the object's own position, which OnOK rebuilds
                // from Left and Top.
                for (int index = 1; index < polyObject.DrawingRegion.Count; index++)
                {
                    PolyPoints.Add(new FreePoint(polyObject.DrawingRegion[index]));
                }

				// Alarm fields are loaded only for the AlarmLocations style. For other styles
				// their controls keep their defaults, and OnOK does not write them back.
				if (polyObject.Style == ScreenObjectStyle.AlarmLocations)
				{
					alarmZone.Value = polyObject.AlarmZone;
					startingLocation.Value = (decimal)polyObject.StartMeter;
					endingLocation.Value = (decimal)polyObject.EndMeter;
					activeImage.Value = polyObject.ActiveImage;
					inactiveImage.Value = polyObject.InactiveImage;
				}
			}
			else
			{
				frameStyle.SelectedIndex = (int)EditObject.Style;
				width.Value = (decimal)(int)EditObject.Width;
				height.Value = (decimal)(int)EditObject.Height;
			}

			LoadState(0);
			Loading = false;
			name.Select();
			name.SelectAll();
		}

		/// <summary>
		/// Fills the state controls from EditObject.States[stateIndex] and selects the matching
		/// grid column. Loading is set so the TextChanged and ValueChanged handlers
		/// (OnUpdateStateDisplay) do not call SaveState midway and overwrite the state with partly
		/// loaded controls.
		/// </summary>
		private void LoadState(int stateIndex)
		{
			Loading = true;
			CurrentState = stateIndex;
			// The grid reloads a state only through CellClick, so moving CurrentCell here does not
			// re-enter OnChangeState.
			if (statesGrid.CurrentCell == null || statesGrid.CurrentCell.ColumnIndex != CurrentState)
			{
				statesGrid.CurrentCell = statesGrid[CurrentState, 0];
			}

			var state = EditObject.States[stateIndex];
			// State 0 gets no activation expression editor. Only later states show one.
			Evaluation.Visible = (stateIndex != 0);
			stateName.Text = state.Name;
			lockObject.Checked = state.IsLockObject;
			Evaluation.DataSource = state.ActiveExpression;
			// A stored flash-to index beyond the current list, for example after states were
			// deleted, falls back to "None".
			flashToState.SelectedIndex = (state.FlashToState < flashToState.Items.Count) ? state.FlashToState : 0;
			flashRate.Value = state.FlashRate;
			image.Value = state.Image;
			stretch.Checked = state.Stretch;
			rotation.Value = (decimal)state.RotationAngle;
			label.Text = state.Label;
			labelObject.Value = state.LabelObject;
			stateHoverObject.Value = state.HoverObject;
			stateHoverText.Value = state.HoverText;

			hJustification.SelectedIndex = (int)state.LabelHorizJust;
			vJustification.SelectedIndex = (int)state.LabelVertJust;

			popUpX.Value = state.PopUpX;
			popUpY.Value = state.PopUpY;
			// Pads the action list to ten rows for editing. SaveState strips the empty rows again
			// with RemoveEmpty.
			state.ActionArrays.SetActionCount(10);
			Actions.DataSource = state.ActionArrays;

			Loading = false;
			fontButton.Font = UIConversion.GetFont(state.LabelFont);
			// With only one state, Delete is disabled, so the list can never become empty from
			// this form.
			deleteButton.Enabled = (EditObject.States.Count > 1);
		}

		/// <summary>
		/// Writes every state control back into EditObject.States[stateIndex], the reverse of
		/// LoadState. It ends by rebuilding the flash-to list only, since the state name may have
		/// changed.
		/// </summary>
		private void SaveState(int stateIndex)
		{
			var state = EditObject.States[stateIndex];
			state.Name = stateName.Text;
			state.IsLockObject = lockObject.Checked;
			state.ActiveExpression = Evaluation.DataSource;
			// The stored value is the list index, where 0 means none and n means state n-1, not
			// the ComboItem value.
			state.FlashToState = (ushort)flashToState.SelectedIndex;
			state.FlashRate = (ushort)flashRate.Value;
			state.Image = image.Value as ISImage;

			state.Stretch = stretch.Checked;
			// rotation is limited to 0..360 and flashRate to 250..2000, and popUpX and popUpY to
			// 0..1600, so these ushort and int casts cannot overflow.
			state.RotationAngle = (double)(int)rotation.Value;
			state.Label = label.Text;
			state.LabelObject = labelObject.Value;
			// The combo order Left/Center/Right and Top/Center/Bottom matches enum values 0, 1 and
			// 2 of the System.Windows alignments.
			state.LabelHorizJust = (System.Windows.HorizontalAlignment)hJustification.SelectedIndex;
			state.LabelVertJust = (System.Windows.VerticalAlignment)vJustification.SelectedIndex;
			state.HoverObject = stateHoverObject.Value;
			state.HoverText = stateHoverText.Value as ISHoverText;
			state.PopUpX = (int)(ushort)popUpX.Value;
			state.PopUpY = (int)(ushort)popUpY.Value;
			state.ActionArrays = Actions.DataSource;
			state.ActionArrays.RemoveEmpty();
			LoadStatesGrid(true);
		}

		/// <summary>
		/// Saves the state being left, then validates the whole object. If validation fails, the
		/// clicked column is not loaded and the current state is reloaded instead, which also moves
		/// the grid selection back to it.
		/// </summary>
		private void OnChangeState(object sender, DataGridViewCellEventArgs e)
		{
			SaveState(CurrentState);
			if (ValidateScreenObject())
			{
				LoadState(e.ColumnIndex);
			}
			else
			{
				LoadState(CurrentState);
			}

			stateDisplay.Invalidate();
		}

		/// <summary>
		/// Shows every error from EditObject.Validate in one message box, one per line, and returns
		/// false. Before returning it pads every action array of every state back to ten
		/// blank-filled entries, undoing the RemoveEmpty done by SaveState, so editing can
		/// continue.
		/// </summary>
		private bool ValidateScreenObject()
		{
			var errors = EditObject.Validate();
			if (errors != null && errors.Count > 0)
			{
				var message = errors[0].Text;
				for (int index = 1; index < errors.Count; index++)
				{
					message += Environment.NewLine + errors[index].Text;
				}

				MessageBox.Show(message);

				foreach (var state in EditObject.States)
				{
					foreach (var array in state.ActionArrays)
					{
						while (array.Count < 10)
							array.Add(new ActionItem());
					}
				}

				return false;
			}
            return true;
        }

        /// <summary>
        /// Writes the object-wide fields and the current state, then validates. The clone is saved
        /// and the form closed only if validation succeeds. Otherwise the dialog stays open with
        /// the errors shown.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
		{
			EditObject.Name = name.Text;
			// With no item selected (the object's level matched none in OnLoad), the level is kept.
			if (userLevel.SelectedIndex != -1)
				EditObject.UserLevel = ((ComboItem)userLevel.Items[userLevel.SelectedIndex]).Value as ISUserLevel;
			EditObject.LogOnClick = logWhenSelected.Checked;
			EditObject.FreezeEdit = freezeEdit.Checked;
			EditObject.LockWindow = lockWindow.Checked;
			EditObject.Left = (double)(int)xPosition.Value;
			EditObject.Top = (double)(int)yPosition.Value;
			EditObject.Notes = notes.Text;
			EditObject.HoverObject = hoverObject.Value;
			EditObject.HoverText = hoverText.Value as ISHoverText;

			if (IsPoly)
			{
				// For example, Polygon at index 1 is stored as style 17.
				EditObject.Style = (ScreenObjectStyle)(byte)(frameStyle.SelectedIndex + 16);
				((ISPolyScreenObject)EditObject).LineStyle = (PolyLineStyle)lineStyle.SelectedIndex;

                // The first point is the object's position, followed by the grid points. This
                // matches the skip of element 0 in OnLoad.
                List<System.Windows.Point> points = new List<System.Windows.Point>();
                points.Add(new System.Windows.Point(EditObject.Left, EditObject.Top));
                for (int index = 0; index < PolyPoints.Count; index++)
                {
                    points.Add((System.Windows.Point)PolyPoints[index]);
                }
                EditObject.DrawingRegion = points;

                // Alarm data is written only for the AlarmLocations style, and the casts require
                // the drop boxes to hold the expected types or null.
                if (((ISPolyScreenObject)EditObject).Style == ScreenObjectStyle.AlarmLocations)
				{
					((ISPolyScreenObject)EditObject).AlarmZone = (ISAlarmZone)alarmZone.Value;
					((ISPolyScreenObject)EditObject).StartMeter = (ushort)startingLocation.Value;
					((ISPolyScreenObject)EditObject).EndMeter = (ushort)endingLocation.Value;
					((ISPolyScreenObject)EditObject).ActiveImage = (ISImage)activeImage.Value;
					((ISPolyScreenObject)EditObject).InactiveImage = (ISImage)inactiveImage.Value;
				}
            }
			else
			{
				// Width and height are written only here. Poly objects have no size fields on this
				// form.
				EditObject.Style = (ScreenObjectStyle)(byte)frameStyle.SelectedIndex;
				EditObject.Width = (double)(int)width.Value;
				EditObject.Height = (double)(int)height.Value;
			}

			SaveState(CurrentState);
            if( ValidateScreenObject() )
            {
                Session.SaveChanges(EditObject);
                DesktopClientForm.MainForm.DesignView.FormClosed(this);
                Close();
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Applies the style to EditObject at once so the previews redraw with it, even while
        /// loading. When the user changes it, every state's Is3DStyle is reset to true only for
        /// Frame. The alarm controls are shown only for AlarmLocations and enabled only once an
        /// alarm zone is set.
        /// </summary>
        private void OnFrameStyleChanged(object sender, EventArgs e)
		{
			if (EditObject is ISPolyScreenObject)
			{
				EditObject.Style = (ScreenObjectStyle)(byte)(frameStyle.SelectedIndex + 16);
			}
			else
			{
				EditObject.Style = (ScreenObjectStyle)(byte)frameStyle.SelectedIndex;
			}

			if (Loading == false)
			{
				foreach (var state in EditObject.States)
				{
					state.Is3DStyle = EditObject.Style == ScreenObjectStyle.Frame;
				}
			}

			effectsButton.Enabled = EditObject.Style != ScreenObjectStyle.None;

			alarmLocationsGroup.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			alarmZoneLabel.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			alarmZone.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			startingLocationLabel.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			startingLocation.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			endingLocationLabel.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			endingLocation.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			activeImageLabel.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			activeImage.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			inactiveImageLabel.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);
			inactiveImage.Visible = (EditObject.Style == ScreenObjectStyle.AlarmLocations);

			startingLocationLabel.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			startingLocation.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			endingLocationLabel.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			endingLocation.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			activeImageLabel.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			activeImage.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			inactiveImageLabel.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);
			inactiveImage.Enabled = (EditObject.Style == ScreenObjectStyle.AlarmLocations && alarmZone.Value != null);

			statesGrid.Invalidate();
            stateDisplay.Invalidate();
            panel.Invalidate();
		}

        /// <summary>
        /// lineStyle is visible and set only for poly objects, so the cast holds whenever the combo
        /// can change.
        /// </summary>
        private void OnLineStyleChanged(object sender, EventArgs e)
        {
            ((ISPolyScreenObject)EditObject).LineStyle = (PolyLineStyle)lineStyle.SelectedIndex;

            statesGrid.Invalidate();
            stateDisplay.Invalidate();
            panel.Invalidate();
        }

        /// <summary>
        /// Skipped while loading because OnLoad sets width before height. Without the guard,
        /// setting width would copy the height control's not-yet-loaded value of 0 into
        /// EditObject.Height.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
		{
			if (Loading == false)
			{
				EditObject.Width = (double)(int)width.Value;
				EditObject.Height = (double)(int)height.Value;
				statesGrid.Invalidate();
				stateDisplay.Invalidate();
				panel.Invalidate();
			}
		}

		private void OnEffects(object sender, EventArgs e)
		{
			// The effects dialog works on the current state. The previews are redrawn only when it
			// returns OK.
			StateEffects dlg = new StateEffects(Session, EditObject, CurrentState);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				statesGrid.Invalidate();
				stateDisplay.Invalidate();
				panel.Invalidate();
			}
		}

		/// <summary>
		/// Opens a font dialog seeded from the current state's label font and colour. It converts
		/// the choice into a TextFormat: Bold maps to FontWeights.Bold, Italic to Oblique, and
		/// Strikeout and Underline to flags, while stretch is always Normal. Example: Bold plus
		/// Underline gives weight Bold, style Normal and underline true.
		/// </summary>
		private void OnFont(object sender, EventArgs e)
		{
			var state = EditObject.States[CurrentState];
			FontDialog dlg = new FontDialog();
			dlg.Font = ISDraw.GetFont(state);
			dlg.Color = ISDraw.GetColor(state.LabelColor);
			dlg.ShowEffects = true;
			dlg.ShowColor = true;
			dlg.AllowScriptChange = false;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				System.Windows.FontWeight weight = System.Windows.FontWeights.Normal;
				System.Windows.FontStyle fontStyle = System.Windows.FontStyles.Normal;
				System.Windows.FontStretch fontStretch = System.Windows.FontStretches.Normal;
				bool strikethrough = false;
				bool underline = false;

				if ((dlg.Font.Style & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
				{
					weight = System.Windows.FontWeights.Bold;
				}
				if ((dlg.Font.Style & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
				{
					fontStyle = System.Windows.FontStyles.Oblique;
				}
				if ((dlg.Font.Style & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
				{
					strikethrough = true;
				}
				if ((dlg.Font.Style & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
				{
					underline = true;
				}

				state.LabelFont = new TextFormat(dlg.Font.FontFamily.Name, fontStyle, weight, fontStretch, dlg.Font.Size,
					strikethrough, underline);
				state.LabelColor = ISDraw.GetColor(dlg.Color);
				fontButton.Font = UIConversion.GetFont(state.LabelFont);

				statesGrid.Invalidate();
				stateDisplay.Invalidate();
				panel.Invalidate();
			}
		}

		/// <summary>
		/// The shadow dialog edits the state it is given. The previews are redrawn only on OK.
		/// </summary>
		private void OnShadow(object sender, EventArgs e)
		{
			var state = EditObject.States[CurrentState];
			ShadowForm dlg = new ShadowForm(state);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				statesGrid.Invalidate();
				stateDisplay.Invalidate();
				panel.Invalidate();
			}
		}

		/// <summary>
		/// Writes the dropped object's ValueName into the box when the payload string resolves in
		/// the project. That raises TextChanged, which refreshes the state through
		/// OnUpdateStateDisplay. Unresolved names are ignored.
		/// </summary>
		private void OnDragDrop(object sender, DragEventArgs e)
		{
			DesktopClientForm.MainForm.DesignView.IsDragging = false;
			var draggedObject = ISObject.GetObjectFromValueName((string)e.Data.GetData(typeof(string)), Session.Project);
			if (draggedObject != null)
			{
				// Drop the object name into the text box
				((TextBox)sender).Text = draggedObject.ValueName;
			}
		}

		/// <summary>
		/// Allows a move only for a resolvable object, and the image box additionally requires an
		/// ISImage. Otherwise the effect is left as it was, so the drop is refused.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			var draggedObject = ISObject.GetObjectFromValueName((string)e.Data.GetData(typeof(string)), Session.Project);
			if (draggedObject != null)
			{
				if ((sender != image) || (draggedObject is ISImage))
				{
					e.Effect = DragDropEffects.Move;
				}
			}
		}

		/// <summary>
		/// Shared by the properties-page preview, which always draws state 0, and the state
		/// preview, which draws the state in the selected grid cell. Both scale the object into the
		/// control's client area.
		/// </summary>
		private void OnPaint(object sender, PaintEventArgs e)
		{
			var control = sender as Control;
			int stateIndex = 0;
			if (control == stateDisplay)
			{
				// Reads the first selected cell, so the grid must have a selection when this
				// preview paints.
				stateIndex = statesGrid.SelectedCells[0].ColumnIndex;
			}

			var draw = new ISDraw(Session, true);
			draw.DrawScaled(EditObject, e.Graphics, control, null, control.ClientRectangle, stateIndex);
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// The design view is notified only for user-initiated closes. Other close reasons skip
			// it.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				DesktopClientForm.MainForm.DesignView.FormClosed(this);
			}
		}

		/// <summary>
		/// Appends a new state, optionally copying the current one, and names it by its index. For
		/// example, with three states the new one is index 3, named "State 3". Pending edits are
		/// saved first, and the grid and controls are rebuilt around the new state.
		/// </summary>
		private void OnAddState(object sender, EventArgs e)
		{
			if (Actions.ValidateActive() == false)
				return;

			SaveState(CurrentState);
			EditObject.States.Add(new ObjectState());
			if (MessageBox.Show(this, "Copy current selection?", Session.ProductInfo.ProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				int newState = EditObject.States.Count - 1;
				CopyState(EditObject.States[newState], EditObject.States[CurrentState]);
			}

			EditObject.States[EditObject.States.Count - 1].Name = $"State {EditObject.States.Count - 1}";

			CurrentState = EditObject.States.Count - 1;
			LoadStatesGrid();
			LoadState(CurrentState);
			stateDisplay.Invalidate();
		}

		private void OnInsertState(object sender, EventArgs e)
		{
			if (Actions.ValidateActive() == false)
				return;

			SaveState(CurrentState);
			// Inserting at CurrentState pushes the old current state to CurrentState + 1. That is
			// why the copy source below is CurrentState + 1, and why CurrentState now points at
			// the new state.
			EditObject.States.Insert(CurrentState, new ObjectState());
			if (MessageBox.Show(this, "Copy current selection?", Session.ProductInfo.ProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				CopyState(EditObject.States[CurrentState], EditObject.States[CurrentState + 1]);
			}
            EditObject.States[CurrentState].Name = $"State {CurrentState}"; 
            LoadStatesGrid();
			LoadState(CurrentState);
			stateDisplay.Invalidate();
		}

		/// <summary>
		/// Makes state a copy of source, for Add and Insert State.
		/// </summary>
		private static void CopyState(ObjectState state, ObjectState source)
		{
			// After Update, the expressions are rebuilt one by one and the action arrays cloned,
			// so the new state holds its own list objects.
			state.Update(source);
			var activeExpression = new List<Expression>();
			foreach (var exp in state.ActiveExpression)
			{
				activeExpression.Add(new Expression(exp));
			}
			state.ActiveExpression = activeExpression;
			state.ActionArrays = state.ActionArrays.Clone();
		}

		/// <summary>
		/// Removes the state whose column is current, after confirmation. If the removed state was
		/// the last one, CurrentState moves to the new last index. Example: with three states and
		/// state 2 deleted, CurrentState becomes 1.
		/// </summary>
		private void OnDeleteState(object sender, EventArgs e)
		{
			if (MessageBox.Show(this, "Continue with delete?", Session.ProductInfo.ProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				EditObject.States.RemoveAt(statesGrid.CurrentCell.ColumnIndex);
				LoadStatesGrid();
				if (CurrentState >= EditObject.States.Count)
				{
					CurrentState = EditObject.States.Count - 1;
				}

				LoadState(CurrentState);
				stateDisplay.Invalidate();
			}
		}

		/// <summary>
		/// Steps one column right, or in OnPreviousState one column left, stopping at the last or
		/// first state, and keeps CurrentState in step with the grid.
		/// </summary>
		private void OnNextState(object sender, EventArgs e)
		{
			if (statesGrid.CurrentCell.ColumnIndex < EditObject.States.Count - 1)
			{
				statesGrid.CurrentCell = statesGrid[statesGrid.CurrentCell.ColumnIndex + 1, 0];
				LoadState(++CurrentState);
				stateDisplay.Invalidate();
			}
		}

		private void OnPreviousState(object sender, EventArgs e)
		{
			if (statesGrid.CurrentCell.ColumnIndex > 0)
			{
				statesGrid.CurrentCell = statesGrid[statesGrid.CurrentCell.ColumnIndex - 1, 0];
				LoadState(--CurrentState);
				stateDisplay.Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// Appends a default point. The bound grid shows it as a new row.
		/// </summary>
		private void OnAddPoint(object sender, EventArgs e)
		{
			PolyPoints.Add(new FreePoint());
		}

		private void OnDeletePoint(object sender, EventArgs e)
		{
			// Acts only when exactly one cell is selected, and deletes that cell's whole row.
			if (pointGrid.SelectedCells.Count == 1)
			{
				if (MessageBox.Show(DesktopClientForm.MainForm, "Are you sure you want to delete this point?",
					"Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					this.PolyPoints.RemoveAt(pointGrid.SelectedCells[0].RowIndex);
				}
			}
		}

		/// <summary>
		/// Round-trips the controls through SaveState and LoadState so the previews reflect each
		/// edit. The Loading check stops the control writes inside LoadState from re-entering here.
		/// </summary>
		private void OnUpdateStateDisplay(object sender, EventArgs e)
		{
			if (Loading == false)
			{
				SaveState(CurrentState);
				LoadState(CurrentState);
				statesGrid.Invalidate();
				stateDisplay.Invalidate();
				panel.Invalidate();
			}
		}

		private void OnAlarmZoneChanged(object sender, EventArgs e)
		{
            // Rejects a zone whose sensors provide no alarm locations by clearing it. That clear
            // raises the change again with a null value, which only disables the dependent fields.
            if( alarmZone.Value != null && !((ISAlarmZone)alarmZone.Value).HasAlarmLocations )
            {
                MessageBox.Show("This Alarm Zone does not have any sensors that provide alarm locations.");
                alarmZone.Value = null;
            }

            startingLocationLabel.Enabled = (alarmZone.Value != null);
            startingLocation.Enabled = (alarmZone.Value != null);
            endingLocationLabel.Enabled = (alarmZone.Value != null);
            endingLocation.Enabled = (alarmZone.Value != null);
            activeImageLabel.Enabled = (alarmZone.Value != null);
            activeImage.Enabled = (alarmZone.Value != null);
            inactiveImageLabel.Enabled = (alarmZone.Value != null);
            inactiveImage.Enabled = (alarmZone.Value != null);
        }

		private void OnStateHoverObjectChanged(object sender, EventArgs e)
		{
			// Hover text can be set only once a hover object is chosen. OnHoverObjectChanged
			// applies the same rule at object level.
			stateHoverText.Enabled = (stateHoverObject.Value != null);
		}

		private void OnHoverObjectChanged(object sender, EventArgs e)
		{
			hoverText.Enabled = (hoverObject.Value != null);
		}
	}
}
