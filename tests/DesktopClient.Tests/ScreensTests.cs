/*
 * Logs the desktop client's main window on to the class's shared test server, opens one screen in
 * the Design view, and then drives the canvas and the Edit Screen Object dialog. Private handlers
 * are called through reflection, and the message loop is pumped until the screen's model shows the
 * expected change. A 50 ms timer started in the constructor watches for newly shown modal forms.
 * It fills a logon dialog, hands any other dialog the oldest queued answer, and closes a message
 * box when no answer is queued. A test must therefore enqueue its answer before the call that
 * opens the dialog. Each test gets a new window, and Dispose closes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISClientDialogs;
using CaldaVan.ISTree;
using Xunit;
using WPoint = System.Windows.Point;
using static CaldaVan.DesktopClient.Tests.TestUi;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The Design view's screen canvas (DesignPanel) and the Edit Screen Object dialog, from the
    /// main window's logon.
    /// </summary>
    public sealed class ScreensTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Binding flags for the non-public instance handlers and fields that the tests reach
        /// through reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private readonly ServerFixture server;

        private readonly DesktopClientForm form;

        private readonly ISDesignView view;

        private readonly SessionInfo session;

        /// <summary>
        /// The "Main Screen" opened by the constructor; the tests look up its objects by name.
        /// </summary>
        private readonly ISScreen screen;

        /// <summary>
        /// What the dialog timer does with the next modal dialogs; message boxes with none
        /// waiting are closed (the backup prompt after logon among them)
        /// </summary>
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();

        /// <summary>
        /// Logs on through the main window (a timer fills the logon dialog and answers the later
        /// modal dialogs), shows the Design view and opens "Main Screen" from the tree
        /// </summary>
        public ScreensTests(ServerFixture server)
        {
            this.server = server;
            this.form = new DesktopClientForm { ClientSettings = server.Settings() };
            // A form is acted on only the first time the timer sees it, because Add returns false
            // afterwards. A dialog still open on the next tick is therefore not refilled and does
            // not take a second answer.
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot, so a handler that closes or opens a form cannot change
                // OpenForms while it is being enumerated.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && handled.Add(f)).ToList())
                {
                    var logon = open as LogonForm;
                    if (logon != null)
                    {
                        FillLogon(logon);
                    }
                    else if (this.answers.Count > 0)
                    {
                        // Answers are used first in, first out, one for each new modal dialog that
                        // is not a logon dialog.
                        this.answers.Dequeue()(open);
                    }
                    else if (open.GetType().Name.Contains("MessageBox"))
                    {
                        // A message box is recognised by the name of its form's type, and it is
                        // only closed when no queued answer claims it.
                        open.Close();
                    }
                }
            };
            // Stops the timer when the window goes, so it no longer touches forms after the test.
            this.form.Disposed += (sender, e) => timer.Dispose();
            timer.Start();
            this.form.Show();
            // Switches to the Design view by calling the window's private view change directly
            // instead of through its menu.
            typeof(DesktopClientForm).GetMethod("ViewChange", Private).Invoke(this.form, new object[] { this.form.DesignView });
            this.view = this.form.DesignView;
            this.session = this.view.Session;
            this.screen = this.session.Project.FindChild<ISScreen>("Main Screen", true);
            // The tree is filled only after the timer's logon completes, so wait for the screen's
            // node before selecting it.
            Assert.True(PumpUntil(() => this.view.FindTreeNode(this.view.Tree, null, this.screen) != null));
            this.view.Tree.SelectedNode = this.view.FindTreeNode(this.view.Tree, null, this.screen);
            // Opening the selected node is simulated through the tree's private double-click
            // handler, and the screen counts as open once the session reports it as the screen
            // being designed.
            typeof(ISDesignView).GetMethod("tree_DoubleClick", Private).Invoke(this.view, new object[] { this.view.Tree, EventArgs.Empty });
            Assert.True(PumpUntil(() => this.session.DesignScreen == this.screen));
        }

        public void Dispose()
        {
            // The client manager is disposed explicitly, and disposing the window then also
            // disposes the dialog timer through the Disposed handler.
            this.form.ClientManager.Dispose();
            this.form.Dispose();
        }

        private DesignPanel Canvas
        {
            get { return this.view.Design; }
        }

        [Fact]
        public void OpenScreen_DrawsItsObjectsOverTheBackground()
        {
            ISScreenObject indicator = this.screen.FindChild<ISScreenObject>("Point 1 Indicator", false);
            using (var bitmap = new Bitmap(this.Canvas.Width, this.Canvas.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    typeof(Control).GetMethod("OnPaint", Private).Invoke(this.Canvas, new object[] { new PaintEventArgs(g, this.Canvas.ClientRectangle) });
                Color background = ISDraw.GetColor(this.screen.BackgroundColor);
                // The pixel 2 px inside the canvas's bottom-right corner must be plain background.
                // A pixel at the indicator's horizontal middle, 5 px below its top, must not be.
                Assert.Equal(background.ToArgb(), bitmap.GetPixel(this.Canvas.Width - 2, this.Canvas.Height - 2).ToArgb());
                Assert.NotEqual(background.ToArgb(), bitmap.GetPixel((int)(indicator.Left + indicator.Width / 2), (int)(indicator.Top + 5)).ToArgb());
            }

            // An object of a control kind that has no control is left out.
            var controls = new Dictionary<ISScreenObject, CustomControl>();
            // UnknownControl reports itself as a custom control, yet the drawing creates no
            // control for it, so the dictionary stays empty.
            using (var bitmap = new Bitmap(200, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
                this.Canvas.Draw.Draw(new UnknownControl(), g, this.Canvas, controls, Point.Empty);
            Assert.Empty(controls);

            // A poly object's alarm marker sits on its path, also when drawn with an offset; a
            // marker image that cannot be loaded draws none.
            var marker = new ISImage();
            // The path runs from (10, 10) to (100, 0) and is measured from 0 to 99. An alarm at 50
            // is about halfway along, so with the offset of (20, 20) its red 4×4 marker is
            // expected to cover pixel (80, 30).
            var poly = new ISPolyScreenObject { DrawingRegion = new List<WPoint> { new WPoint(10, 10), new WPoint(100, 0) }, EndMeter = 99, ActiveImage = marker };
            poly.AlarmLocations.Add(50);
            poly.AlarmsActive.Add(true);
            var draw = new ISDraw(this.session);
            using (var red = new Bitmap(4, 4))
            using (var bitmap = new Bitmap(200, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Graphics r = Graphics.FromImage(red))
                    r.Clear(Color.Red);
                draw.Images[marker] = red;
                draw.Draw(poly, g, null, null, new Point(20, 20));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(80, 30).ToArgb());
                // With the marker image removed, the second draw only has to complete without
                // drawing a marker.
                draw.Images[marker] = null;
                draw.Draw(poly, g, null, null, new Point(20, 20));
            }
        }

        [Fact]
        public void StateChange_RepaintsTheObjectOnTheCanvas()
        {
            ISScreenObject indicator = this.screen.FindChild<ISScreenObject>("Point 1 Indicator", false);
            var place = new Rectangle((int)indicator.Left, (int)indicator.Top, (int)indicator.Width, (int)indicator.Height);
            bool painted = false;
            // The flag is set when any paint's clip rectangle overlaps the indicator's bounds on
            // the canvas.
            this.Canvas.Paint += (sender, e) => painted |= e.ClipRectangle.IntersectsWith(place);
            // Waits half a second so that paints already queued are over, then clears the flag, so
            // only a repaint caused by the state change can set it.
            PumpUntil(() => false, 0.5);
            painted = false;
            // A line written to the server process's console raises the panel event that changes
            // the indicator's state.
            this.server.Type("high Point 1");
            Assert.True(PumpUntil(() => painted));
            // Puts the point back, since the server and its state are shared by every test in this
            // class.
            this.server.Type("low Point 1");
        }

        [Fact]
        public void Canvas_AddsSelectsMovesResizesCopiesPastesAndDeletes()
        {
            int count = this.screen.Count;
            this.Canvas.toolBar.Items.Cast<ToolStripItem>().First(i => i.Text == "Add Object").PerformClick();
            Assert.True(PumpUntil(() => this.screen.Count == count + 1));
            // The added object is appended at the end of the screen's children, so it sits at the
            // old count.
            var added = (ISScreenObject)this.screen.Children[count];

            // Drag the middle by (20, 10), then the bottom-right handle by (10, 20).
            this.Drag(70, 70, 90, 80);
            Assert.Same(added, this.Canvas.Draw.selectedItems.Single());
            Assert.True(PumpUntil(() => added.Left == 40 && added.Top == 30));
            this.Drag(40 + 100 + 4, 30 + 100 + 4, 154, 154);
            Assert.True(PumpUntil(() => added.Width == 110 && added.Height == 120));

            // Two arrow presses move it; the move is saved once the keys rest.
            this.Key(Keys.Right);
            this.Key(Keys.Right);
            Assert.True(PumpUntil(() => added.Left == 42));

            this.Key(Keys.Control | Keys.C);
            this.Key(Keys.Control | Keys.V);
            Assert.True(PumpUntil(() => this.screen.Count == count + 2));
            var pasted = (ISScreenObject)this.screen.Children[count + 1];
            // The pasted copy keeps the size and sits 10 px right of and below the original: (42,
            // 30) becomes (52, 40).
            Assert.Equal(new[] { 52d, 40d, 110d, 120d }, new[] { pasted.Left, pasted.Top, pasted.Width, pasted.Height });

            // The Yes answer is queued first because Delete asks for confirmation in a modal box.
            this.answers.Enqueue(Yes);
            this.Key(Keys.Delete);
            // A deleted object has no parent any more, and the count drops back by one.
            Assert.True(PumpUntil(() => added.Parent == null && this.screen.Count == count + 1));

            // A rubber band over empty space selects what it encloses.
            this.Drag(pasted.Left + pasted.Width + 2, pasted.Top + pasted.Height + 2, pasted.Left - 1, pasted.Top - 1);
            Assert.Contains(pasted, this.Canvas.Draw.selectedItems);
        }

        [Fact]
        public void Canvas_MovesAPolyPoint()
        {
            int count = this.screen.Count;
            this.Canvas.toolBar.Items.Cast<ToolStripItem>().First(i => i.Text == "Add Poly").PerformClick();
            Assert.True(PumpUntil(() => this.screen.Count == count + 1));
            var poly = (ISPolyScreenObject)this.screen.Children[count];
            Assert.Equal(new WPoint(20, 20), poly.DrawingRegion[0]);

            // A press and release without movement at (70, 70) selects the new poly.
            this.Drag(70, 70, 70, 70);
            // The new poly is a 100 px square from (20, 20). Points after the first are offsets
            // from the previous point: (100, 0), (0, 100) and (-100, 0), so its third corner is at
            // (120, 120). Moving that corner by (20, 10) changes its offset to (20, 110), and the
            // next offset changes by the opposite amount, to (-120, -10).
            this.Drag(120, 120, 140, 130);
            Assert.True(PumpUntil(() => poly.DrawingRegion[2] == new WPoint(20, 110)));
            Assert.Equal(new[] { new WPoint(20, 20), new WPoint(100, 0), new WPoint(20, 110), new WPoint(-120, -10) }, poly.DrawingRegion);
        }

        [Fact]
        public void EditScreenObject_OkSavesListsErrorsAndCancelDrops()
        {
            ISScreenObject target = this.screen.FindChild<ISScreenObject>("Point 2 Indicator", false);
            int states = target.States.Count;

            EditScreenObject dialog = this.Edit(target);
            Field<TextBox>(dialog, "name").Text = "Renamed";
            Field<NumericUpDown>(dialog, "xPosition").Value = 300;
            // Yes answers the prompt that adding a state shows.
            this.answers.Enqueue(Yes);
            Invoke(dialog, "OnAddState");
            Field<TextBox>(dialog, "stateName").Text = string.Empty;
            // With the state name blank, OK reports an error in a message box, which this queued
            // answer closes. The dialog stays open and nothing is saved.
            this.answers.Enqueue(f => f.Close());
            Invoke(dialog, "OnOK");
            Assert.False(dialog.IsDisposed);
            Assert.Equal("Point 2 Indicator", target.Name);

            Field<TextBox>(dialog, "stateName").Text = "Added";
            Invoke(dialog, "OnOK");
            // Once the state has a name, OK saves the name, the position and the new state, which
            // is appended after the existing states.
            Assert.True(PumpUntil(() => target.Name == "Renamed"));
            Assert.Equal(300, target.Left);
            Assert.Equal("Added", target.States[states].Name);

            dialog = this.Edit(target);
            this.answers.Enqueue(Yes);
            // Inserting a state also asks first, so Yes is queued before the call.
            Invoke(dialog, "OnInsertState");
            Field<TextBox>(dialog, "name").Text = "Dropped";
            Invoke(dialog, "OnCancel");
            Assert.True(dialog.IsDisposed);
            // Cancel disposes the dialog at once. Half a second of pumping gives any stray save
            // time to arrive before the name is checked.
            PumpUntil(() => false, 0.5);
            Assert.Equal("Renamed", target.Name);
            // The state inserted as a copy got lists of its own.
            Assert.NotSame(dialog.EditObject.States[1].ActiveExpression, dialog.EditObject.States[0].ActiveExpression);
            Assert.NotSame(dialog.EditObject.States[1].ActionArrays, dialog.EditObject.States[0].ActionArrays);
        }

        [Fact]
        public void StateEffects_ChangeShowsInTheDialogAndIsSaved()
        {
            ISScreenObject target = this.screen.FindChild<ISScreenObject>("Point 1 Indicator", false);
            EditScreenObject dialog = this.Edit(target);
            this.answers.Enqueue(f =>
            {
                // This runs inside the modal effects dialog opened by OnEffects. When OnEffects
                // returns, only the dialog's working copy has the new border width, and the target
                // gets it after OK.
                Field<NumericUpDown>(f, "outsideWidth").Value = 7;
                Find<Button>(f, "OK").PerformClick();
            });
            Invoke(dialog, "OnEffects");
            Assert.Equal(7, (int)dialog.EditObject.States[0].OutsideBorderWidth);
            Invoke(dialog, "OnOK");
            Assert.True(PumpUntil(() => target.States[0].OutsideBorderWidth == 7));
        }

        [Fact]
        public void SavedObject_IsTheSameOnAnotherClient()
        {
            ISScreenObject target = this.screen.FindChild<ISScreenObject>("Open Popup", false);
            // Drags the object by (10, 20), starting 5 px inside its top-left corner.
            this.Drag((int)target.Left + 5, (int)target.Top + 5, (int)target.Left + 15, (int)target.Top + 25);
            // The move counts as saved once the drawing region agrees with the temporary region
            // and Top is no longer 180.
            Assert.True(PumpUntil(() => target.TempRegion != null && target.DrawingRegion[0] == target.TempRegion[0] && target.Top != 180));

            // A second logon reads the project from the server, so matching region and state
            // labels show that the change was saved there.
            SessionInfo other = this.server.Logon();
            ISScreenObject seen = other.Project.FindNode<ISScreenObject>(target.ID);
            Assert.Equal(target.DrawingRegion, seen.DrawingRegion);
            Assert.Equal(target.States.Select(s => s.Label), seen.States.Select(s => s.Label));
        }

        [Fact]
        public void Geometry_BoxAndPolyRegionsAndHandles()
        {
            var box = new List<WPoint> { new WPoint(10, 10), new WPoint(50, 40) };
            var topLeft = new ISDraw.HandleStruct(ISDraw.HandleType.TopLeft, Cursors.SizeNWSE, 0, 1, 1, -1, -1, Rectangle.Empty);
            // The corner follows the mouse until the size would drop below 1.
            Assert.Equal(new[] { new WPoint(15, 20), new WPoint(45, 30) }, DesignPanel.DragRegion(box, false, topLeft, 5, 10));
            Assert.Equal(new[] { new WPoint(59, 49), new WPoint(1, 1) }, DesignPanel.DragRegion(box, false, topLeft, 100, 100));
            // With no handle the whole box moves, and its size stays the same.
            Assert.Equal(new[] { new WPoint(13, 14), new WPoint(50, 40) }, DesignPanel.DragRegion(box, false, null, 3, 4));

            var poly = new List<WPoint> { new WPoint(0, 0), new WPoint(10, 0), new WPoint(0, 10) };
            var first = new ISDraw.HandleStruct(ISDraw.HandleType.PolyHandle, 0, 1, 1, 0, 0);
            var last = new ISDraw.HandleStruct(ISDraw.HandleType.PolyHandle, 2, 1, 1, 0, 0);
            // Moving the first poly point by (2, 3) changes the next offset by (-2, -3). Moving
            // the last point only changes its own offset.
            Assert.Equal(new[] { new WPoint(2, 3), new WPoint(8, -3), new WPoint(0, 10) }, DesignPanel.DragRegion(poly, true, first, 2, 3));
            Assert.Equal(new[] { new WPoint(0, 0), new WPoint(10, 0), new WPoint(2, 13) }, DesignPanel.DragRegion(poly, true, last, 2, 3));

            // Box handles sit 4 pixels outside the object; a press inside is a whole move.
            var draw = new ISDraw(this.session);
            var item = new ISScreenObject { DrawingRegion = box };
            draw.SelectObject(item, false);
            // A selected box has nine handles. A press at (6, 6) hits the top-left handle, 4 px
            // outside the corner at (10, 10). A press inside returns 9, one past the last handle
            // index, and a press far outside returns -1.
            Assert.Equal(9, draw.handles.Count);
            Assert.Equal(0, draw.HitTestHandles(new Point(6, 6)));
            Assert.Equal(9, draw.HitTestHandles(new Point(30, 30)));
            Assert.Equal(-1, draw.HitTestHandles(new Point(100, 100)));

            // The mouse on a control's child, away from its corner, maps to the canvas there.
            var control = new CustomControl(this.session, item) { Location = new Point(100, 50) };
            var child = new Label { Location = new Point(30, 20) };
            control.Controls.Add(child);
            // The child's location (30, 20) plus the control's location (100, 50) gives (130, 70).
            Assert.Equal(new Point(130, 70), typeof(CustomControl).GetMethod("ParentOffset", Private).Invoke(control, new object[] { child }));
            control.Dispose();
        }

        /// <summary>
        /// A screen object shown as a control of a kind that the drawing has none for
        /// </summary>
        private sealed class UnknownControl : ISScreenObject
        {
            public override bool IsCustomControl
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Asks the design view to edit target and returns the Edit Screen Object dialog it opens
        /// </summary>
        private EditScreenObject Edit(ISScreenObject target)
        {
            this.view.OnEditProperties(target);
            EditScreenObject dialog = null;
            // Disposed forms are skipped, so a dialog already closed by an earlier edit in the
            // same test is not returned.
            Assert.True(PumpUntil(() => (dialog = Application.OpenForms.OfType<EditScreenObject>().FirstOrDefault(f => !f.IsDisposed)) != null));
            return dialog;
        }

        /// <summary>
        /// Presses the left button on the canvas at (x1, y1), moves to (x2, y2) and releases
        /// </summary>
        private void Drag(double x1, double y1, double x2, double y2)
        {
            this.Mouse("OnMouseDown", x1, y1);
            this.Mouse("OnMouseMove", x2, y2);
            // Sends exactly one move between press and release, so handlers see the whole distance
            // in a single step.
            this.Mouse("OnMouseUp", x2, y2);
        }

        private void Mouse(string handler, double x, double y)
        {
            var args = new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0);
            // The parameter types pick the handler that takes (object, MouseEventArgs), and the
            // coordinates are cut to whole pixels, so fractional positions are truncated.
            typeof(DesignPanel).GetMethod(handler, Private, null, new[] { typeof(object), typeof(MouseEventArgs) }, null).Invoke(this.Canvas, new object[] { this.Canvas, args });
        }

        private void Key(Keys keys)
        {
            // Each call is a full press and release, so a key is never left held between calls.
            this.Canvas.SharedOnKeyDown(new KeyEventArgs(keys));
            this.Canvas.SharedOnKeyUp(new KeyEventArgs(keys));
        }

        private static void Yes(Form box)
        {
            (Find<Button>(box, "Yes") ?? Find<Button>(box, "&Yes")).PerformClick();
        }

        private static void Invoke(object owner, string handler)
        {
            // The handler gets the owner itself as sender and empty event arguments.
            owner.GetType().GetMethod(handler, Private).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }
    }
}
