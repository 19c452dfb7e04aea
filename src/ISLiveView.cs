using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Media;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// The live view: draws the current live screen, hosts its custom controls and opens the
    /// popup screens and popup alarm queues that the server asks for.
    /// </summary>
    public class ISLiveView : Panel, IClientView
    {
        /// <summary>
        /// Marshals ChangeScreens onto the view's thread.
        /// </summary>
        public delegate void ChangeScreensDelegate(ScreenChangeArgs args);

        /// <summary>
        /// Marshals a session notice handler onto the view's thread.
        /// </summary>
        private delegate void NoticeDelegate(object sender, EventArgs args);

        /// <summary>
        /// The session given to Init; null before the first logon.
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// Where notices without a window of their own are written (the alarm queue's debug tab).
        /// </summary>
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        /// <summary>
        /// The drawing object of this view; created by Init for the session.
        /// </summary>
        public ISDraw Draw { get; set; }

        /// <summary>
        /// Controls created by Draw for the screen objects of the live screen. Also a lock object:
        /// lock Session.LiveScreen first, then this.
        /// </summary>
        public Dictionary<ISScreenObject, CustomControl> CustomControls { get; private set; }

        /// <summary>
        /// Open popup screens, keyed by popup screen ID.
        /// </summary>
        public Dictionary<uint, PopUpForm> Popups { get; private set; }

        /// <summary>
        /// Open popup alarm queues, keyed by popup queue ID.
        /// </summary>
        public Dictionary<uint, PopUpQueueForm> PopupQueues { get; private set; }

        /// <summary>
        /// The last mouse point seen by this view or one of its popups.
        /// </summary>
        public Point LastPoint { get; set; }

        /// <summary>
        /// The screen object under the mouse, shared with the popups.
        /// </summary>
        public ISScreenObject HoverObject { get; set; }

        /// <summary>
        /// The control (this view or a popup) that HoverObject belongs to.
        /// </summary>
        public Control HoverControl { get; set; }

        /// <summary>
        /// The panel the live screen is drawn on. This view draws on itself; a view that brings
        /// its own map panel (ISBrinenoView) also brings its own paint, mouse and flash wiring.
        /// </summary>
        public virtual Panel MapPanel => this;

        /// <summary>
        /// The screen whose custom controls are in CustomControls; differs from
        /// Session.LiveScreen only until the change is taken up.
        /// </summary>
        private ISScreen DrawnScreen { get; set; }

        /// <summary>
        /// The last row each database grid of this view showed, for the field displays bound to
        /// it.
        /// </summary>
        private Dictionary<ISDBGridControl, KeyValuePair<List<ColumnInfo>, List<object>>> GridRows { get; set; }

        /// <summary>
        /// Whether the session given to Init is logged on (OnLogoff ends it; Session is kept for
        /// late calls).
        /// </summary>
        private bool LoggedOn { get; set; }

        /// <summary>
        /// IDs of the objects that could not be drawn, reported once each.
        /// </summary>
        private HashSet<uint> FailedObjects { get; set; }

        /// <summary>
        /// Ticks the flashing objects of a screen drawn on this view itself.
        /// </summary>
        private Timer FlashTimer { get; set; }

        /// <summary>
        /// Shows the hover text of the object under the mouse.
        /// </summary>
        private ToolTip HoverToolTip { get; set; }

        /// <summary>
        /// Whether MouseLeave of MapPanel is wired (done once, at the first Init).
        /// </summary>
        private bool MapLeaveWired { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ISLiveView()
        {
            this.CustomControls = new Dictionary<ISScreenObject, CustomControl>();
            this.Popups = new Dictionary<uint, PopUpForm>();
            this.PopupQueues = new Dictionary<uint, PopUpQueueForm>();
            this.GridRows = new Dictionary<ISDBGridControl, KeyValuePair<List<ColumnInfo>, List<object>>>();
            this.HoverToolTip = new ToolTip();
            this.FailedObjects = new HashSet<uint>();

            // The screen is painted whole in OnPaint, so the background erase is skipped while a
            // screen is shown and double buffering keeps flashing objects from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.FlashTimer = new Timer();
            this.FlashTimer.Interval = 100;
            this.FlashTimer.Tick += this.OnOwnFlashTimer;

            this.MouseDown += this.OnOwnMouseDown;
            this.MouseUp += this.OnOwnMouseUp;
            this.MouseMove += this.OnOwnMouseMove;
        }

        /// <summary>
        /// Called after logon with the new session: subscribes the session's notices and picks
        /// the live screen when none is chosen yet.
        /// </summary>
        public virtual void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            // The same view is given every new session, so anything left of an earlier one goes.
            this.DetachSession();
            this.ClearCustomControls();
            this.GridRows.Clear();

            this.Session = session;
            this.LoggedOn = true;
            this.OutputDebugHandler = outputDebugHandler;
            this.Draw = new ISDraw(session, false);

            session.PlaySound += this.OnPlaySound;
            session.Popup += this.OnPopUp;
            session.PopupQueue += this.OnPopupQueue;
            session.ZoneReport += this.OnZoneReport;
            session.Authenticate += this.OnAuthenticate;
            session.TempPulse += this.OnTempPulse;
            session.ScreenChange += this.OnScreenChange;
            session.StateChange += this.OnSessionStateChange;
            session.Refresh += this.OnSessionRefresh;
            session.NodeAdded += this.OnSessionNodeAdded;
            session.NodeChanged += this.OnSessionNodeChanged;
            session.NodeDeleted += this.OnSessionNodeDeleted;
            session.CardActivity += this.OnSessionCardActivity;
            session.DBTableData += this.OnGridTableData;
            session.DBRowAdded += this.OnGridRowAdded;
            session.DBRowUpdated += this.OnGridRowUpdated;
            session.DBRowDeleted += this.OnGridRowDeleted;
            session.DBGrid += this.OnDBGridMessage;

            if (session.LiveScreen == null)
                session.LiveScreen = FindLiveScreen(session);

            if (!this.MapLeaveWired && this.MapPanel != null)
            {
                this.MapPanel.MouseLeave += this.OnMapMouseLeave;
                this.MapLeaveWired = true;
            }

            this.FlashTimer.Start();
            this.MapPanel.Invalidate();
        }

        /// <summary>
        /// Called when the user logs off or exits: closes the popups, drops the screen's controls
        /// and stops following the session.
        /// </summary>
        public void OnLogoff()
        {
            // The popups remove themselves from the dictionaries while closing, so copies are
            // enumerated.
            foreach (PopUpForm popup in new List<PopUpForm>(this.Popups.Values))
                popup.Close();
            foreach (PopUpQueueForm popupQueue in new List<PopUpQueueForm>(this.PopupQueues.Values))
                popupQueue.Close();
            this.Popups.Clear();
            this.PopupQueues.Clear();
            this.HoverObject = null;
            this.HoverControl = null;

            this.FlashTimer.Stop();
            this.LoggedOn = false;
            this.DetachSession();
            this.ClearCustomControls();
            this.GridRows.Clear();
            this.MapPanel.Invalidate();
        }

        /// <summary>
        /// The live view holds no unsaved changes.
        /// </summary>
        public bool ViewChangeAllowed()
        {
            return true;
        }

        /// <summary>
        /// Called after the view is hidden: the hover object is forgotten.
        /// </summary>
        public void OnLeaveView()
        {
            this.HoverToolTip.SetToolTip(this.MapPanel, null);
            if (this.HoverControl == this.MapPanel)
            {
                this.HoverObject = null;
                this.HoverControl = null;
            }
        }

        /// <summary>
        /// Called after the view is shown: a screen made since logon is taken up when none was
        /// shown, and the screen is drawn afresh.
        /// </summary>
        public void OnEnterView()
        {
            if (this.Session != null && this.Session.LiveScreen == null)
                this.Session.LiveScreen = FindLiveScreen(this.Session);
            this.MapPanel.Invalidate();
        }

        #region Screens

        /// <summary>
        /// The screen a session starts on: the first live screen (not a popup, shared object,
        /// card data screen or badge layout) the user may see in the system layout, else anywhere
        /// in the project; null when there is none.
        /// </summary>
        public static ISScreen FindLiveScreen(SessionInfo session)
        {
            if (session == null || session.Project == null)
                return null;
            List<ISScreen> screens = new List<ISScreen>();
            GetLiveScreens(session, session.Project.Root_SystemLayout, screens);
            if (screens.Count == 0)
                GetLiveScreens(session, session.Project, screens);
            return screens.Count > 0 ? screens[0] : null;
        }

        /// <summary>
        /// Adds, in tree order, every live screen under root that the user may see.
        /// </summary>
        public static void GetLiveScreens(SessionInfo session, ISObject root, List<ISScreen> result)
        {
            if (root == null)
                return;
            lock (root)
            {
                foreach (ISObject child in root)
                {
                    if (IsLiveScreen(child))
                    {
                        if (session.HasAccess(child))
                            result.Add((ISScreen)child);
                    }
                    else if (!(child is ISScreen))
                    {
                        // Screens hold screen objects only, so the walk does not go into them.
                        GetLiveScreens(session, child, result);
                    }
                }
            }
        }

        /// <summary>
        /// Whether a node is a screen that the live view can show.
        /// </summary>
        public static bool IsLiveScreen(ISObject node)
        {
            return node is ISScreen && !(node is ISPopupScreen) && !(node is ISSharedScreenObject) &&
                !(node is ISCardDataScreen) && !(node is ISBadgeLayout);
        }

        /// <summary>
        /// Session.ScreenChange handler.
        /// </summary>
        public void OnScreenChange(object sender, ScreenChangeArgs args)
        {
            if (!this.Posted(new ChangeScreensDelegate(this.ChangeScreens), args))
                this.ChangeScreens(args);
        }

        /// <summary>
        /// Shows another screen: the old screen's controls go and the new screen is drawn.
        /// </summary>
        public void ChangeScreens(ScreenChangeArgs args)
        {
            if (this.Session == null || this.Session.Project == null)
                return;
            ISScreen screen = this.Session.Project.FindNode<ISScreen>(args.ScreenID);
            if (screen == null || !IsLiveScreen(screen))
                return;
            this.Session.LiveScreen = screen;
            this.SyncScreen();
            this.MapPanel.Invalidate();
        }

        /// <summary>
        /// Drops the custom controls of a screen that is no longer the live screen.
        /// </summary>
        private void SyncScreen()
        {
            ISScreen screen = this.Session != null ? this.Session.LiveScreen : null;
            if (screen != this.DrawnScreen)
            {
                this.ClearCustomControls();
                this.GridRows.Clear();
                this.HoverToolTip.SetToolTip(this.MapPanel, null);
                if (this.HoverControl == this.MapPanel)
                    this.HoverObject = null;
                this.FailedObjects.Clear();
                this.DrawnScreen = screen;
            }
        }

        /// <summary>
        /// Removes and disposes every custom control of the screen.
        /// </summary>
        private void ClearCustomControls()
        {
            List<CustomControl> controls;
            lock (this.CustomControls)
            {
                controls = new List<CustomControl>(this.CustomControls.Values);
                this.CustomControls.Clear();
            }
            foreach (CustomControl control in controls)
            {
                if (control == null)
                    continue;
                control.UnregisterEventHandlers(control);
                if (control.Parent != null)
                    control.Parent.Controls.Remove(control);
                control.Dispose();
            }
        }

        /// <summary>
        /// Removes the custom controls whose objects are no longer on the drawn screen.
        /// </summary>
        private void RemoveDeletedControls()
        {
            List<CustomControl> removed = new List<CustomControl>();
            lock (this.CustomControls)
            {
                foreach (ISScreenObject screenObject in new List<ISScreenObject>(this.CustomControls.Keys))
                {
                    if (this.DrawnScreen == null || !screenObject.HasParent(this.DrawnScreen))
                    {
                        removed.Add(this.CustomControls[screenObject]);
                        this.CustomControls.Remove(screenObject);
                    }
                }
            }
            foreach (CustomControl control in removed)
            {
                if (control == null)
                    continue;
                control.UnregisterEventHandlers(control);
                if (control.Parent != null)
                    control.Parent.Controls.Remove(control);
                control.Dispose();
            }
        }

        #endregion

        #region Painting

        /// <summary>
        /// The background is left to OnPaint while a screen is drawn, so flashing objects do not
        /// flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (this.MapPanel != this || this.Session == null || this.Session.LiveScreen == null || !this.LoggedOn)
                base.OnPaintBackground(e);
        }

        /// <summary>
        /// Draws the live screen on this view when the view is its own map panel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.MapPanel == this)
                this.PaintScreen(e.Graphics);
        }

        /// <summary>
        /// Fills the screen's background and draws every object of the live screen, hosting the
        /// custom controls on MapPanel.
        /// </summary>
        private void PaintScreen(Graphics g)
        {
            if (this.Session == null || this.Draw == null || !this.LoggedOn)
                return;
            this.SyncScreen();
            ISScreen screen = this.Session.LiveScreen;
            if (screen == null)
                return;

            using (SolidBrush brush = new SolidBrush(ISDraw.GetColor(screen.BackgroundColor)))
                g.FillRectangle(brush, this.MapPanel.ClientRectangle);

            // Lock order is LiveScreen first, then CustomControls, as in ISBrinenoView.
            lock (screen)
            {
                lock (this.CustomControls)
                {
                    foreach (ISObject child in screen)
                    {
                        ISScreenObject screenObject = child as ISScreenObject;
                        if (screenObject != null)
                            this.PaintObject(screenObject, g);
                    }

                    // Cameras that were not given one yet show nothing rather than stale video.
                    foreach (KeyValuePair<ISScreenObject, CustomControl> customControl in this.CustomControls)
                    {
                        VideoDisplay videoDisplay = customControl.Value as VideoDisplay;
                        if (videoDisplay != null && !videoDisplay.IsCameraSet)
                            videoDisplay.SetCamera(null);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one object of the live screen. An object that cannot be drawn (or whose custom
        /// control cannot be made) is reported once on the debug output and the rest of the
        /// screen is still drawn.
        /// </summary>
        private void PaintObject(ISScreenObject screenObject, Graphics g)
        {
            try
            {
                ISDBFieldDisplay display = screenObject as ISDBFieldDisplay;
                if (display != null && display.DBGrid != null)
                {
                    // A field display shows the selected row of its own grid.
                    KeyValuePair<List<ColumnInfo>, List<object>> gridRow;
                    this.GridRows.TryGetValue(display.DBGrid, out gridRow);
                    this.Draw.Columns = gridRow.Key;
                    this.Draw.Row = gridRow.Value;
                    this.Draw.Draw(screenObject, g, this.MapPanel, this.CustomControls, new Point(0, 0), -1, display.DBGrid);
                }
                else
                {
                    this.Draw.Draw(screenObject, g, this.MapPanel, this.CustomControls, new Point(0, 0), -1, null);
                }
            }
            catch (Exception e)
            {
                if (this.FailedObjects.Add(screenObject.ID) && this.OutputDebugHandler != null)
                    this.OutputDebugHandler(this, new LogMessageArgs("Live view: " + screenObject.Name + " cannot be drawn: " + e.Message + Environment.NewLine));
            }
        }

        /// <summary>
        /// The view's own flash timer serves only a screen drawn on the view itself.
        /// </summary>
        private void OnOwnFlashTimer(object sender, EventArgs e)
        {
            if (this.MapPanel == this && this.Visible)
                this.OnFlashTimer(sender, e);
        }

        /// <summary>
        /// Adds to result every flashing screen object under root.
        /// </summary>
        public static void GetFlashingObjects(ISObject root, List<ISScreenObject> result)
        {
            foreach (ISObject child in root)
            {
                ISScreenObject screenObject = child as ISScreenObject;
                if (screenObject != null && screenObject.States.Count > 0)
                {
                    // An object is due when its state flashes and its flash rate has passed, or
                    // when it is still shown flashed although its state no longer flashes.
                    int stateIndex = screenObject.CurrentState < screenObject.States.Count ? screenObject.CurrentState : 0;
                    ObjectState state = screenObject.States[stateIndex];
                    bool flashing = state.FlashToState != 0;
                    if ((flashing && DateTime.Now - screenObject.LastFlashTime >= TimeSpan.FromMilliseconds(state.FlashRate)) ||
                        (!flashing && screenObject.FlashOn))
                        result.Add(screenObject);
                }
                GetFlashingObjects(child, result);
            }
        }

        /// <summary>
        /// Flash timer tick: toggles the flashing objects of the live screen and repaints them.
        /// Does nothing before logon, nor while the map is hidden: the views share the screen's
        /// objects, so only the view that shows them may toggle them.
        /// </summary>
        internal virtual void OnFlashTimer(object sender, EventArgs e)
        {
            if (this.Session == null || this.Session.LiveScreen == null || this.Draw == null || !this.LoggedOn || !this.MapPanel.Visible)
                return;
            List<ISScreenObject> flashingObjects = new List<ISScreenObject>();
            lock (this.Session.LiveScreen)
            {
                GetFlashingObjects(this.Session.LiveScreen, flashingObjects);
            }
            foreach (ISScreenObject screenObject in flashingObjects)
            {
                screenObject.FlashOn = !screenObject.FlashOn;
                screenObject.LastFlashTime = DateTime.Now;
                this.MapPanel.Invalidate(this.Draw.GetInvalidRectangle(screenObject, false));
            }
        }

        #endregion

        #region Mouse

        /// <summary>
        /// Mouse press on this view, taken only when the view is its own map panel.
        /// </summary>
        private void OnOwnMouseDown(object sender, MouseEventArgs e)
        {
            if (this.MapPanel == this)
                this.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Mouse release on this view, taken only when the view is its own map panel.
        /// </summary>
        private void OnOwnMouseUp(object sender, MouseEventArgs e)
        {
            if (this.MapPanel == this)
                this.OnMouseUp(sender, e);
        }

        /// <summary>
        /// Mouse move on this view, taken only when the view is its own map panel.
        /// </summary>
        private void OnOwnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.MapPanel == this)
                this.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Mouse press on the live screen: reports the object hit to the server, which runs its
        /// mouse-down actions (screen change, popup, commands).
        /// </summary>
        internal virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
            this.ObjectClicked(e.Location, ClickType.Normal);
        }

        /// <summary>
        /// Mouse release on the live screen: reports the object hit to the server.
        /// </summary>
        internal virtual void OnMouseUp(object sender, MouseEventArgs e)
        {
            this.ObjectClicked(e.Location, ClickType.Release);
        }

        /// <summary>
        /// Mouse move on the live screen: reports hover changes to the server and shows the hover
        /// text of the object under the mouse.
        /// </summary>
        internal virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.Session == null || this.Session.LiveScreen == null || this.Draw == null)
                return;
            if (this.LastPoint != e.Location)
            {
                ISScreenObject hitObject = this.Draw.HitTest(this.Session.LiveScreen, e.Location, true);
                if (hitObject != this.HoverObject)
                {
                    // As in PopUpForm: MoveAway only for a hover object of this view, and custom
                    // controls never get hover messages.
                    if (this.HoverObject != null && !this.HoverObject.IsCustomControl && this.HoverControl == this.MapPanel)
                        this.Session.ObjectClicked(this.HoverObject.ID, ClickType.MouseMoveAway);
                    if (hitObject != null && !hitObject.IsCustomControl)
                        this.Session.ObjectClicked(hitObject.ID, ClickType.MouseMove);
                    this.HoverToolTip.SetToolTip(this.MapPanel, GetHoverText(hitObject));
                }
                this.HoverObject = hitObject;
                this.HoverControl = this.MapPanel;
                this.LastPoint = e.Location;
            }
        }

        /// <summary>
        /// The mouse left the map: the hover object of this view is left too.
        /// </summary>
        private void OnMapMouseLeave(object sender, EventArgs e)
        {
            if (this.HoverControl != this.MapPanel)
                return;
            if (this.HoverObject != null && !this.HoverObject.IsCustomControl && this.Session != null)
                this.Session.ObjectClicked(this.HoverObject.ID, ClickType.MouseMoveAway);
            this.HoverObject = null;
            this.LastPoint = new Point(-1, -1);
            this.HoverToolTip.SetToolTip(this.MapPanel, null);
        }

        /// <summary>
        /// The hover text of an object in its current state, else of the object; null for none.
        /// </summary>
        private static string GetHoverText(ISScreenObject screenObject)
        {
            if (screenObject == null)
                return null;
            ISHoverText hoverText = null;
            if (screenObject.CurrentState >= 0 && screenObject.CurrentState < screenObject.States.Count)
                hoverText = screenObject.States[screenObject.CurrentState].HoverText;
            if (hoverText == null)
                hoverText = screenObject.HoverText;
            return hoverText != null && !string.IsNullOrEmpty(hoverText.Text) ? hoverText.Text : null;
        }

        /// <summary>
        /// Sends a click of the given type for the live screen object at point, if any.
        /// </summary>
        private void ObjectClicked(Point point, ClickType clickType)
        {
            if (this.Session == null || this.Session.LiveScreen == null || this.Draw == null)
                return;
            ISScreenObject hitObject = this.Draw.HitTest(this.Session.LiveScreen, point, true);
            if (hitObject != null)
                this.Session.ObjectClicked(hitObject.ID, clickType);
        }

        #endregion

        #region Session notices

        /// <summary>
        /// Posts a call to the view's thread with BeginInvoke when called from another thread;
        /// false when the caller is on the view's thread (or no window exists yet to post to) and
        /// should run the call itself.
        /// </summary>
        private bool Posted(Delegate method, params object[] args)
        {
            if (!this.InvokeRequired)
                return false;
            try
            {
                this.BeginInvoke(method, args);
                return true;
            }
            catch (InvalidOperationException)
            {
                // Neither the view nor a window above it has a handle: nothing is shown yet.
                return false;
            }
        }

        /// <summary>
        /// Session.StateChange handler: repaints the object whose state changed, wherever it is
        /// shown; a node that is not a screen object (a point) repaints everything shown.
        /// </summary>
        private void OnSessionStateChange(object sender, StateChangeArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.StateChanged), sender, args))
                return;
            this.StateChanged(sender, args);
        }

        /// <summary>
        /// Repaints the screen object of a state change.
        /// </summary>
        private void StateChanged(object sender, EventArgs e)
        {
            StateChangeArgs args = (StateChangeArgs)e;
            if (this.Session == null || this.Session.Project == null || this.Draw == null)
                return;
            ISScreenObject screenObject = this.Session.Project.FindNodeByID(args.ObjectID) as ISScreenObject;
            if (screenObject == null)
            {
                this.InvalidateAll();
                return;
            }
            if (this.Session.LiveScreen != null && screenObject.HasParent(this.Session.LiveScreen))
                this.MapPanel.Invalidate(this.Draw.GetInvalidRectangle(screenObject, false));
            foreach (PopUpForm popup in this.Popups.Values)
            {
                if (screenObject.HasParent(popup.PopupScreen))
                    popup.Invalidate(this.Draw.GetInvalidRectangle(screenObject, false));
            }
        }

        /// <summary>
        /// Session.Refresh handler: a refresh of the live screen (or of everything, ID 0)
        /// rebuilds the screen's controls' places and data and repaints.
        /// </summary>
        private void OnSessionRefresh(object sender, RefreshArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.Refreshed), sender, args))
                return;
            this.Refreshed(sender, args);
        }

        /// <summary>
        /// Takes up a refresh notice.
        /// </summary>
        private void Refreshed(object sender, EventArgs e)
        {
            RefreshArgs args = (RefreshArgs)e;
            if (this.Session == null || this.Session.Project == null)
                return;
            ISObject node = args.ObjectID == 0 ? null : this.Session.Project.FindNodeByID(args.ObjectID);
            ISScreen screen = this.Session.LiveScreen;
            if (args.ObjectID == 0 || (screen != null && (node == screen || (node != null && node.HasParent(screen)))))
            {
                this.RefreshCustomControls(null);
                this.MapPanel.Invalidate();
            }
            this.InvalidatePopups(node);
        }

        /// <summary>
        /// Session.NodeAdded handler: an object added to the shown screen is drawn, and a first
        /// screen made after logon becomes the live screen.
        /// </summary>
        private void OnSessionNodeAdded(object sender, RefreshArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.NodeAdded), sender, args))
                return;
            this.NodeAdded(sender, args);
        }

        /// <summary>
        /// Takes up an added node.
        /// </summary>
        private void NodeAdded(object sender, EventArgs e)
        {
            RefreshArgs args = (RefreshArgs)e;
            if (this.Session == null || this.Session.Project == null)
                return;
            ISObject node = this.Session.Project.FindNodeByID(args.ObjectID);
            if (node == null)
                return;
            if (this.Session.LiveScreen == null && IsLiveScreen(node))
            {
                this.Session.LiveScreen = FindLiveScreen(this.Session);
                this.MapPanel.Invalidate();
            }
            else if (this.Session.LiveScreen != null && node.HasParent(this.Session.LiveScreen))
            {
                this.MapPanel.Invalidate();
            }
            this.InvalidatePopups(node);
        }

        /// <summary>
        /// Session.NodeChanged handler: a changed screen object is redrawn and its custom control
        /// moved, resized and reloaded.
        /// </summary>
        private void OnSessionNodeChanged(object sender, RefreshArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.NodeChanged), sender, args))
                return;
            this.NodeChanged(sender, args);
        }

        /// <summary>
        /// Takes up a changed node.
        /// </summary>
        private void NodeChanged(object sender, EventArgs e)
        {
            RefreshArgs args = (RefreshArgs)e;
            if (this.Session == null || this.Session.Project == null)
                return;
            ISObject node = this.Session.Project.FindNodeByID(args.ObjectID);
            if (node == null)
                return;
            ISScreen screen = this.Session.LiveScreen;
            if (screen != null && (node == screen || node.HasParent(screen)))
            {
                this.RefreshCustomControls(node);
                this.MapPanel.Invalidate();
            }
            this.InvalidatePopups(node);
        }

        /// <summary>
        /// Session.NodeDeleted handler: a deleted live screen gives way to another, and deleted
        /// objects lose their controls.
        /// </summary>
        private void OnSessionNodeDeleted(object sender, RefreshArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.NodeDeleted), sender, args))
                return;
            this.NodeDeleted(sender, args);
        }

        /// <summary>
        /// Takes up a deleted node.
        /// </summary>
        private void NodeDeleted(object sender, EventArgs e)
        {
            RefreshArgs args = (RefreshArgs)e;
            if (this.Session == null || this.Session.Project == null)
                return;
            ISScreen screen = this.Session.LiveScreen;
            // The screen itself or a folder above it may have gone.
            if (screen != null && this.Session.Project.FindNodeByID(screen.ID) != screen)
                this.Session.LiveScreen = FindLiveScreen(this.Session);
            this.SyncScreen();
            this.RemoveDeletedControls();
            this.MapPanel.Invalidate();
        }

        /// <summary>
        /// Moves, resizes and reloads the custom controls of changed (all when null).
        /// </summary>
        private void RefreshCustomControls(ISObject changed)
        {
            if (this.Draw == null)
                return;
            List<KeyValuePair<ISScreenObject, CustomControl>> controls;
            lock (this.CustomControls)
            {
                controls = new List<KeyValuePair<ISScreenObject, CustomControl>>(this.CustomControls);
            }
            foreach (KeyValuePair<ISScreenObject, CustomControl> entry in controls)
            {
                if (entry.Value != null && (changed == null || changed == entry.Key.ScreenParent || entry.Value.ControlChanged(changed)))
                    entry.Value.RefreshControl(this.Draw.GetRectangle(entry.Key));
            }
        }

        /// <summary>
        /// Repaints the map and every popup screen.
        /// </summary>
        private void InvalidateAll()
        {
            this.MapPanel.Invalidate();
            foreach (PopUpForm popup in this.Popups.Values)
                popup.Invalidate();
        }

        /// <summary>
        /// Repaints the popups that show node (all when null).
        /// </summary>
        private void InvalidatePopups(ISObject node)
        {
            foreach (PopUpForm popup in this.Popups.Values)
            {
                if (node == null || node == popup.PopupScreen || node.HasParent(popup.PopupScreen))
                    popup.Invalidate();
            }
        }

        /// <summary>
        /// Session.PlaySound handler; also used by the design view to preview a sound node. The
        /// sound file is played from the project; a sound that cannot be had or played is
        /// ignored.
        /// </summary>
        public void OnPlaySound(object sender, SoundArgs args)
        {
            if (this.Posted(new EventHandler<SoundArgs>(this.OnPlaySound), sender, args))
                return;
            if (this.Session == null || this.Session.Project == null)
                return;
            PlaySound(this.Session, this.Session.Project.FindNode<ISSound>(args.SoundID));
        }

        /// <summary>
        /// Plays a sound node of the session's project; failures (no file, no audio device, not a
        /// wave file) are ignored.
        /// </summary>
        public static void PlaySound(SessionInfo session, ISSound sound)
        {
            if (session == null || sound == null)
                return;
            try
            {
                MemoryStream stream = session.LoadFile(sound);
                if (stream == null)
                    return;
                stream.Position = 0;
                SoundPlayer player = new SoundPlayer(stream);
                player.Play();
            }
            catch (Exception)
            {
                // A sound is a courtesy; the view goes on without it.
            }
        }

        /// <summary>
        /// Session.Popup handler: opens a popup screen (or brings it to the front), or closes it
        /// when the server says so.
        /// </summary>
        public void OnPopUp(object sender, PopupArgs args)
        {
            if (this.Posted(new EventHandler<PopupArgs>(this.OnPopUp), sender, args))
                return;
            if (this.Session == null || this.Session.Project == null)
                return;

            PopUpForm popup;
            this.Popups.TryGetValue(args.ObjectID, out popup);
            if (!args.Show)
            {
                if (popup != null)
                    popup.Close();
                return;
            }
            if (popup != null)
            {
                popup.Activate();
                return;
            }

            ISPopupScreen popupScreen = this.Session.Project.FindNode<ISPopupScreen>(args.ObjectID);
            if (popupScreen == null || !this.Session.HasAccess(popupScreen))
                return;
            popup = new PopUpForm(this, popupScreen, args.Dialog);
            popup.StartPosition = FormStartPosition.Manual;
            popup.Location = new Point((int)args.Left, (int)args.Top);
            this.Popups[popupScreen.ID] = popup;
            Form owner = this.FindForm();
            if (owner != null)
                popup.Show(owner);
            else
                popup.Show();
        }

        /// <summary>
        /// Session.PopupQueue handler (also called by the alarm queue for auto popup queues):
        /// opens a popup alarm queue (or brings it to the front), or closes it.
        /// </summary>
        public void OnPopupQueue(object sender, PopupArgs args)
        {
            if (this.Posted(new EventHandler<PopupArgs>(this.OnPopupQueue), sender, args))
                return;
            if (this.Session == null || this.Session.Project == null)
                return;

            PopUpQueueForm popupQueueForm;
            this.PopupQueues.TryGetValue(args.ObjectID, out popupQueueForm);
            if (!args.Show)
            {
                if (popupQueueForm != null)
                    popupQueueForm.Close();
                return;
            }
            if (popupQueueForm != null)
            {
                popupQueueForm.Activate();
                return;
            }

            ISPopupQueue popupQueue = this.Session.Project.FindNode<ISPopupQueue>(args.ObjectID);
            if (popupQueue == null || !this.Session.HasAccess(popupQueue))
                return;
            popupQueueForm = new PopUpQueueForm(this, popupQueue, args.Dialog);
            popupQueueForm.Location = new Point((int)args.Left, (int)args.Top);
            this.PopupQueues[popupQueue.ID] = popupQueueForm;
            Form owner = this.FindForm();
            if (owner != null)
                popupQueueForm.Show(owner);
            else
                popupQueueForm.Show();
        }

        /// <summary>
        /// Session.ZoneReport handler: the report is written to the debug output.
        /// </summary>
        public void OnZoneReport(object sender, MessageArgs args)
        {
            this.WriteNotice("Zone report", args);
        }

        /// <summary>
        /// Session.Authenticate handler: the request is written to the debug output.
        /// </summary>
        public void OnAuthenticate(object sender, MessageArgs args)
        {
            this.WriteNotice("Authenticate", args);
        }

        /// <summary>
        /// Session.TempPulse handler: the pulse is written to the debug output.
        /// </summary>
        public void OnTempPulse(object sender, MessageArgs args)
        {
            this.WriteNotice("Temp pulse", args);
        }

        /// <summary>
        /// Writes a notice and the public properties of its message to the debug output: the
        /// caption, the message's type name, then Name=value for each property.
        /// </summary>
        private void WriteNotice(string caption, MessageArgs args)
        {
            EventHandler<LogMessageArgs> output = this.OutputDebugHandler;
            if (output == null || args == null)
                return;
            StringBuilder text = new StringBuilder(caption).Append(':');
            if (args.Message != null)
            {
                text.Append(' ').Append(args.Message.GetType().Name);
                foreach (PropertyInfo property in args.Message.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length == 0)
                        text.Append(' ').Append(property.Name).Append('=').Append(property.GetValue(args.Message, null));
                }
            }
            output(this, new LogMessageArgs(text.ToString() + Environment.NewLine));
        }

        /// <summary>
        /// Session.CardActivity handler: card reads go to the card activity controls shown.
        /// </summary>
        private void OnSessionCardActivity(object sender, CardActivityArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.CardActivityRead), sender, args))
                return;
            this.CardActivityRead(sender, args);
        }

        /// <summary>
        /// Passes a card read to every card activity control of this view and its popups.
        /// </summary>
        private void CardActivityRead(object sender, EventArgs e)
        {
            foreach (CustomControl control in this.GetShownControls())
            {
                CardActivity cardActivity = control as CardActivity;
                if (cardActivity != null)
                    cardActivity.OnCardActivity((CardActivityArgs)e);
            }
        }

        #endregion

        #region Database grids

        /// <summary>
        /// The custom controls of this view and of its popups.
        /// </summary>
        private List<CustomControl> GetShownControls()
        {
            List<CustomControl> controls = new List<CustomControl>();
            lock (this.CustomControls)
            {
                controls.AddRange(this.CustomControls.Values);
            }
            foreach (PopUpForm popup in this.Popups.Values)
            {
                lock (popup.CustomControls)
                {
                    controls.AddRange(popup.CustomControls.Values);
                }
            }
            controls.RemoveAll(control => control == null || control.IsDisposed);
            return controls;
        }

        /// <summary>
        /// The database grid controls of this view and of its popups.
        /// </summary>
        private List<DatabaseGrid> GetDatabaseGrids()
        {
            List<DatabaseGrid> grids = new List<DatabaseGrid>();
            foreach (CustomControl control in this.GetShownControls())
            {
                if (control is DatabaseGrid)
                    grids.Add((DatabaseGrid)control);
            }
            return grids;
        }

        /// <summary>
        /// Handler of a DBGridMessage from the server (a record command of a screen object's
        /// action): the command goes to the grid it names.
        /// </summary>
        public void OnDBGridMessage(object sender, MessageArgs args)
        {
            if (this.Posted(new EventHandler<MessageArgs>(this.OnDBGridMessage), sender, args))
                return;
            DBGridMessage message = args.Message as DBGridMessage;
            if (message == null || this.Session == null)
                return;
            foreach (DatabaseGrid grid in this.GetDatabaseGrids())
            {
                if (grid.DBGridControl != null && grid.DBGridControl.ID == message.GridID)
                    grid.OnDBGridMessage(message);
            }
        }

        /// <summary>
        /// Session.DBTableData handler: the rows a grid asked for (QueryID is the grid control's
        /// ID in decimal) are loaded into it.
        /// </summary>
        private void OnGridTableData(object sender, DBTableArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.GridTableData), sender, args))
                return;
            this.GridTableData(sender, args);
        }

        /// <summary>
        /// Loads a DBTableData answer into the grid that asked for it.
        /// </summary>
        private void GridTableData(object sender, EventArgs e)
        {
            DBTableArgs args = (DBTableArgs)e;
            if (args.QueryID == null || args.Columns == null || args.Rows == null)
                return;
            foreach (DatabaseGrid grid in this.GetDatabaseGrids())
            {
                if (grid.DBGridControl != null && args.QueryID == grid.DBGridControl.ID.ToString())
                    grid.LoadGridData(args.Columns, args.Rows);
            }
        }

        /// <summary>
        /// Session.DBRowAdded handler.
        /// </summary>
        private void OnGridRowAdded(object sender, DBRowArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.GridRowAdded), sender, args))
                return;
            this.GridRowAdded(sender, args);
        }

        /// <summary>
        /// Session.DBRowUpdated handler.
        /// </summary>
        private void OnGridRowUpdated(object sender, DBRowArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.GridRowUpdated), sender, args))
                return;
            this.GridRowUpdated(sender, args);
        }

        /// <summary>
        /// Session.DBRowDeleted handler.
        /// </summary>
        private void OnGridRowDeleted(object sender, DBRowArgs args)
        {
            if (this.Posted(new NoticeDelegate(this.GridRowDeleted), sender, args))
                return;
            this.GridRowDeleted(sender, args);
        }

        /// <summary>
        /// Passes an added row to the loaded grids (each keeps rows of its own table only).
        /// </summary>
        private void GridRowAdded(object sender, EventArgs e)
        {
            foreach (DatabaseGrid grid in this.GetLoadedGrids((DBRowArgs)e))
                grid.RowAdded((DBRowArgs)e);
        }

        /// <summary>
        /// Passes an updated row to the loaded grids.
        /// </summary>
        private void GridRowUpdated(object sender, EventArgs e)
        {
            foreach (DatabaseGrid grid in this.GetLoadedGrids((DBRowArgs)e))
                grid.RowUpdated((DBRowArgs)e);
        }

        /// <summary>
        /// Passes a deleted row to the loaded grids.
        /// </summary>
        private void GridRowDeleted(object sender, EventArgs e)
        {
            foreach (DatabaseGrid grid in this.GetLoadedGrids((DBRowArgs)e))
                grid.RowDeleted((DBRowArgs)e);
        }

        /// <summary>
        /// The grids that hold rows already (a grid still waiting for its data has none to
        /// change) and can take a row notice.
        /// </summary>
        private List<DatabaseGrid> GetLoadedGrids(DBRowArgs args)
        {
            List<DatabaseGrid> grids = this.GetDatabaseGrids();
            grids.RemoveAll(grid => grid.Rows == null || args.Columns == null || args.Values == null);
            return grids;
        }

        /// <summary>
        /// The custom controls shown beside a grid (in the same view or popup), or an empty list
        /// when the grid is not shown. host is where the grid's screen is drawn.
        /// </summary>
        private List<CustomControl> GetGridNeighbours(ISDBGridControl grid, out Control host)
        {
            host = null;
            List<KeyValuePair<Control, Dictionary<ISScreenObject, CustomControl>>> hosts = new List<KeyValuePair<Control, Dictionary<ISScreenObject, CustomControl>>>();
            hosts.Add(new KeyValuePair<Control, Dictionary<ISScreenObject, CustomControl>>(this.MapPanel, this.CustomControls));
            foreach (PopUpForm popup in this.Popups.Values)
                hosts.Add(new KeyValuePair<Control, Dictionary<ISScreenObject, CustomControl>>(popup, popup.CustomControls));
            // DatabaseGrid always calls the main live view; a grid on the Brineno map is served
            // from there too.
            DesktopClientForm mainForm = DesktopClientForm.MainForm;
            if (mainForm != null && mainForm.LiveView == this && mainForm.BrinenoView != null && mainForm.BrinenoView != this)
                hosts.Add(new KeyValuePair<Control, Dictionary<ISScreenObject, CustomControl>>(mainForm.BrinenoView.MapPanel, mainForm.BrinenoView.CustomControls));

            foreach (KeyValuePair<Control, Dictionary<ISScreenObject, CustomControl>> entry in hosts)
            {
                lock (entry.Value)
                {
                    if (grid != null && entry.Value.ContainsKey(grid))
                    {
                        host = entry.Key;
                        List<CustomControl> controls = new List<CustomControl>(entry.Value.Values);
                        controls.RemoveAll(control => control == null || control.IsDisposed);
                        return controls;
                    }
                }
            }
            return new List<CustomControl>();
        }

        /// <summary>
        /// The field controls linked to a grid: the DatabaseField controls beside it whose field
        /// is in the grid's table.
        /// </summary>
        private List<DatabaseField> GetLinkedFields(ISDBGridControl grid)
        {
            Control host;
            List<DatabaseField> fields = new List<DatabaseField>();
            foreach (CustomControl control in this.GetGridNeighbours(grid, out host))
            {
                DatabaseField field = control as DatabaseField;
                if (field != null && field.FieldControl != null && IsFieldOfTable(field.FieldControl.DBField, grid.Table))
                    fields.Add(field);
            }
            return fields;
        }

        /// <summary>
        /// Whether a field belongs to a table (the same node, or the same schema and table name).
        /// </summary>
        private static bool IsFieldOfTable(ISDBField field, ISDBTable table)
        {
            if (field == null || table == null || field.Parent == null)
                return false;
            return field.Parent == table || (field.Parent.Schema == table.Schema && field.Parent.Table == table.Table);
        }

        /// <summary>
        /// The value of the named column in a row, or null when the row has no such column.
        /// </summary>
        private static object GetColumnValue(List<ColumnInfo> columns, List<object> row, string name)
        {
            if (columns == null || row == null)
                return null;
            for (int i = 0; i < columns.Count && i < row.Count; i++)
            {
                if (columns[i] != null && columns[i].Name == name)
                    return row[i];
            }
            return null;
        }

        /// <summary>
        /// Shows a row of a database grid in the field controls linked to the grid, in the
        /// side-by-side controls beside it and in the field displays bound to it.
        /// </summary>
        public void UpdateDBGridControls(ISDBGridControl grid, List<ColumnInfo> columns, List<object> row)
        {
            if (grid == null)
                return;
            this.GridRows[grid] = new KeyValuePair<List<ColumnInfo>, List<object>>(columns, row);
            if (this.Draw != null)
            {
                this.Draw.Columns = columns;
                this.Draw.Row = row;
            }

            Control host;
            foreach (CustomControl control in this.GetGridNeighbours(grid, out host))
            {
                DatabaseField field = control as DatabaseField;
                if (field != null && field.FieldControl != null && IsFieldOfTable(field.FieldControl.DBField, grid.Table))
                    field.SetValue(GetColumnValue(columns, row, field.FieldControl.DBField.FieldName));
                else if (control is DatabaseSideBySide)
                    ((DatabaseSideBySide)control).SetRow(columns, row);
            }
            if (host != null)
                host.Invalidate();
        }

        /// <summary>
        /// Clears the field controls linked to a database grid, its side-by-side controls and its
        /// field displays.
        /// </summary>
        public void ClearGridControls(ISDBGridControl grid)
        {
            if (grid == null)
                return;
            this.GridRows.Remove(grid);
            if (this.Draw != null)
                this.Draw.Row = null;

            Control host;
            foreach (CustomControl control in this.GetGridNeighbours(grid, out host))
            {
                DatabaseField field = control as DatabaseField;
                if (field != null && field.FieldControl != null && IsFieldOfTable(field.FieldControl.DBField, grid.Table))
                    field.ClearValue();
                else if (control is DatabaseSideBySide)
                    ((DatabaseSideBySide)control).ClearRow();
            }
            if (host != null)
                host.Invalidate();
        }

        /// <summary>
        /// Enables or disables the field controls linked to a database grid.
        /// </summary>
        public void EnableGridControls(ISDBGridControl grid, bool enabled)
        {
            if (grid == null)
                return;
            foreach (DatabaseField field in this.GetLinkedFields(grid))
                field.SetEnabled(enabled);
        }

        /// <summary>
        /// Fills row (one value per grid column, in the order of the grid's GetColumns) from the
        /// field controls linked to a grid; columns without a control keep their value.
        /// </summary>
        public void GetGridControlValues(ISDBGridControl grid, List<object> row)
        {
            if (grid == null || row == null)
                return;
            List<ColumnInfo> columns = grid.GetColumns();
            List<DatabaseField> fields = this.GetLinkedFields(grid);
            for (int i = 0; i < columns.Count && i < row.Count; i++)
            {
                foreach (DatabaseField field in fields)
                {
                    if (field.FieldControl.DBField.FieldName == columns[i].Name)
                    {
                        row[i] = field.GetValue(false);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends an equality filter for every field control linked to a grid that holds a
        /// value (search criteria).
        /// </summary>
        public void GetGridControlValues(ISDBGridControl grid, List<FilterBy> filters)
        {
            if (grid == null || filters == null)
                return;
            foreach (DatabaseField field in this.GetLinkedFields(grid))
            {
                object value = field.GetValue(true);
                if (value != null && !(value is string && ((string)value).Length == 0))
                    filters.Add(new FilterBy(field.FieldControl.DBField, value, DBGridMessage.CommandType.FilterEqual));
            }
        }

        /// <summary>
        /// Returns the columns and values of the field controls linked to a grid that the user
        /// changed since they were last set or cleared (bulk modify).
        /// </summary>
        public void GetGridControlValues(ISDBGridControl grid, out List<ColumnInfo> changedColumns, out List<object> changedValues)
        {
            changedColumns = new List<ColumnInfo>();
            changedValues = new List<object>();
            if (grid == null)
                return;
            foreach (DatabaseField field in this.GetLinkedFields(grid))
            {
                if (field.Modified)
                {
                    changedColumns.Add(field.FieldControl.DBField.ToColumnInfo());
                    changedValues.Add(field.GetValue(false));
                }
            }
        }

        #endregion

        /// <summary>
        /// Removes this view's handlers from its session.
        /// </summary>
        private void DetachSession()
        {
            SessionInfo session = this.Session;
            if (session == null)
                return;
            session.PlaySound -= this.OnPlaySound;
            session.Popup -= this.OnPopUp;
            session.PopupQueue -= this.OnPopupQueue;
            session.ZoneReport -= this.OnZoneReport;
            session.Authenticate -= this.OnAuthenticate;
            session.TempPulse -= this.OnTempPulse;
            session.ScreenChange -= this.OnScreenChange;
            session.StateChange -= this.OnSessionStateChange;
            session.Refresh -= this.OnSessionRefresh;
            session.NodeAdded -= this.OnSessionNodeAdded;
            session.NodeChanged -= this.OnSessionNodeChanged;
            session.NodeDeleted -= this.OnSessionNodeDeleted;
            session.CardActivity -= this.OnSessionCardActivity;
            session.DBTableData -= this.OnGridTableData;
            session.DBRowAdded -= this.OnGridRowAdded;
            session.DBRowUpdated -= this.OnGridRowUpdated;
            session.DBRowDeleted -= this.OnGridRowDeleted;
            session.DBGrid -= this.OnDBGridMessage;
        }

        /// <summary>
        /// Stops the flash timer and releases the hover tooltip with the view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.FlashTimer.Dispose();
                this.HoverToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
