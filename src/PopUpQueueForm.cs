using System;
using System.Windows.Forms;
using CaldaVan.ClientManager;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// A popup alarm queue window opened by the live view.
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
        /// Constructor: builds the queue control.
        /// </summary>
        public PopUpQueueForm()
        {
            this.AlarmQueueControl = new AlarmQueueControl();
            this.AlarmQueueControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.AlarmQueueControl);
        }

        /// <summary>
        /// Session.AlarmChange handler.
        /// </summary>
        public void OnAlarmChange(object sender, AlarmArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Session.Refresh handler.
        /// </summary>
        public void OnRefresh(object sender, RefreshArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows a changed alarm.
        /// </summary>
        public void AlarmChange(AlarmData alarm)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows the acknowledged or cleared status of one alarm.
        /// </summary>
        public void AlarmStatus(uint alarmID, bool ack, bool clear)
        {
            throw new NotImplementedException();
        }
    }
}
