using System;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A popup alarm queue window opened by the live view: the session's alarms in an
    /// AlarmQueueControl, titled with the popup queue's name.
    /// </summary>
    public class PopUpQueueForm : Form
    {
        /// <summary>
        /// Marshals AlarmChange onto the form's thread.
        /// </summary>
        public delegate void AlarmChangeDelegate(AlarmData alarm);

        /// <summary>
        /// Marshals AlarmStatus onto the form's thread.
        /// </summary>
        public delegate void AlarmStatusDelegate(uint alarmID, bool ack, bool clear);

        /// <summary>
        /// The queue shown in the window.
        /// </summary>
        public AlarmQueueControl AlarmQueueControl { get; private set; }

        /// <summary>
        /// The live view that opened the window and keeps it in PopupQueues.
        /// </summary>
        public ISLiveView LiveView { get; private set; }

        /// <summary>
        /// The popup queue shown.
        /// </summary>
        public ISPopupQueue PopupQueue { get; private set; }

        /// <summary>
        /// Constructor: builds the queue control for the live view's session; a popup that is
        /// not a dialog has no border or caption.
        /// </summary>
        public PopUpQueueForm(ISLiveView liveView, ISPopupQueue popupQueue, bool dialog = true)
        {
            this.LiveView = liveView;
            this.PopupQueue = popupQueue;

            this.AlarmQueueControl = new AlarmQueueControl();
            this.AlarmQueueControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.AlarmQueueControl);

            this.Text = popupQueue.Name;
            this.ClientSize = new Size(600, 200);
            this.StartPosition = FormStartPosition.Manual;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            if (!dialog)
                this.FormBorderStyle = FormBorderStyle.None;
            this.FormClosing += this.OnFormClosing;

            SessionInfo session = liveView.Session;
            this.AlarmQueueControl.IMLayout = session.IMLayout;
            this.AlarmQueueControl.Init(session);
            this.AlarmQueueControl.AlarmList = session.AlarmList;
            this.AlarmQueueControl.OnRefresh(this, new RefreshArgs(popupQueue.ID, session.SessionID));
        }

        /// <summary>
        /// Session.AlarmChange handler (called by the alarm queue for every change of the list).
        /// </summary>
        public void OnAlarmChange(object sender, AlarmArgs args)
        {
            if (this.IsHandleCreated)
                this.BeginInvoke(new AlarmChangeDelegate(this.AlarmChange), args.Alarm);
            else
                this.AlarmChange(args.Alarm);
        }

        /// <summary>
        /// Session.Refresh handler: the queue is shown afresh from the session's list.
        /// </summary>
        public void OnRefresh(object sender, RefreshArgs args)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<RefreshArgs>(this.OnRefresh), sender, args);
                return;
            }
            if (this.LiveView.Session == null)
                return;
            this.AlarmQueueControl.AlarmList = this.LiveView.Session.AlarmList;
            this.AlarmQueueControl.OnRefresh(sender, args);
        }

        /// <summary>
        /// Shows a changed alarm: the session's list is shown again.
        /// </summary>
        public void AlarmChange(AlarmData alarm)
        {
            if (this.IsDisposed || this.LiveView.Session == null)
                return;
            this.AlarmQueueControl.AlarmChange(this.LiveView.Session.AlarmList);
        }

        /// <summary>
        /// Shows the acknowledged or cleared status of one alarm.
        /// </summary>
        public void AlarmStatus(uint alarmID, bool ack, bool clear)
        {
            if (this.IsDisposed)
                return;
            this.AlarmQueueControl.AlarmStatus(alarmID, ack, clear);
        }

        /// <summary>
        /// Closing: the live view no longer keeps the window.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            this.LiveView.PopupQueues.Remove(this.PopupQueue.ID);
        }
    }
}
