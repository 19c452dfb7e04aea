using System;
using System.Collections.Generic;
using System.Drawing;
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
        /// The session given to Init; null before logon.
        /// </summary>
        public SessionInfo Session { get; set; }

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
        /// The panel the live screen is drawn on.
        /// </summary>
        public virtual Panel MapPanel => this;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ISLiveView()
        {
            this.CustomControls = new Dictionary<ISScreenObject, CustomControl>();
            this.Popups = new Dictionary<uint, PopUpForm>();
            this.PopupQueues = new Dictionary<uint, PopUpQueueForm>();
        }

        /// <summary>
        /// Called after logon with the new session.
        /// </summary>
        public virtual void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            this.Session = session;
            this.Draw = new ISDraw(session, false);
        }

        /// <summary>
        /// Called when the user logs off or exits: closes the popups.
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
        }

        /// <summary>
        /// The live view holds no unsaved changes.
        /// </summary>
        public bool ViewChangeAllowed()
        {
            return true;
        }

        /// <summary>
        /// Called after the view is hidden.
        /// </summary>
        public void OnLeaveView()
        {
        }

        /// <summary>
        /// Called after the view is shown.
        /// </summary>
        public void OnEnterView()
        {
        }

        /// <summary>
        /// Session.PlaySound handler; also used by the design view to preview a sound node.
        /// </summary>
        public void OnPlaySound(object sender, SoundArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Session.Popup handler: opens a popup screen.
        /// </summary>
        public void OnPopUp(object sender, PopupArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Session.PopupQueue handler: opens a popup alarm queue.
        /// </summary>
        public void OnPopupQueue(object sender, PopupArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Session.ZoneReport handler.
        /// </summary>
        public void OnZoneReport(object sender, MessageArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Session.Authenticate handler.
        /// </summary>
        public void OnAuthenticate(object sender, MessageArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Session.TempPulse handler.
        /// </summary>
        public void OnTempPulse(object sender, MessageArgs args)
        {
            throw new NotImplementedException();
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
        /// Shows a row of a database grid in the field controls linked to the grid.
        /// </summary>
        public void UpdateDBGridControls(ISDBGridControl grid, List<ColumnInfo> columns, List<object> row)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the field controls linked to a database grid.
        /// </summary>
        public void ClearGridControls(ISDBGridControl grid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Enables or disables the field controls linked to a database grid.
        /// </summary>
        public void EnableGridControls(ISDBGridControl grid, bool enabled)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills row (one value per grid column) from the field controls linked to a grid.
        /// </summary>
        public void GetGridControlValues(ISDBGridControl grid, List<object> row)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Appends a filter for every field control linked to a grid that holds a value.
        /// </summary>
        public void GetGridControlValues(ISDBGridControl grid, List<FilterBy> filters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the columns and values of the field controls linked to a grid that changed.
        /// </summary>
        public void GetGridControlValues(ISDBGridControl grid, out List<ColumnInfo> changedColumns, out List<object> changedValues)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Mouse press on the live screen: reports the object hit to the server.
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
        /// Mouse move on the live screen: reports hover changes to the server.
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
                }
                this.HoverObject = hitObject;
                this.HoverControl = this.MapPanel;
                this.LastPoint = e.Location;
            }
        }

        /// <summary>
        /// Flash timer tick: toggles the flashing objects of the live screen and repaints them.
        /// Does nothing before logon.
        /// </summary>
        internal virtual void OnFlashTimer(object sender, EventArgs e)
        {
            if (this.Session == null || this.Session.LiveScreen == null || this.Draw == null)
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
                this.MapPanel.Invalidate(this.Draw.GetRectangle(screenObject, false));
            }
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
    }
}
