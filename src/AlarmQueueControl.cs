using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// The alarm queue: a grid of the session's alarms laid out by an IM layout, with the
    /// operator actions select, acknowledge, clear, up and down.
    /// </summary>
    public class AlarmQueueControl : UserControl
    {
        /// <summary>
        /// Marshals ChangeSelectedByIndex onto the control's thread.
        /// </summary>
        public delegate void ChangeSelectedByIndexDelegate(int index);

        /// <summary>
        /// Marshals OnSelect onto the control's thread.
        /// </summary>
        public delegate void OnSelectDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals OnAck onto the control's thread.
        /// </summary>
        public delegate void OnAckDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals OnClear onto the control's thread.
        /// </summary>
        public delegate void OnClearDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals OnUp onto the control's thread.
        /// </summary>
        public delegate void OnUpDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals OnDown onto the control's thread.
        /// </summary>
        public delegate void OnDownDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals OnAckAll onto the control's thread.
        /// </summary>
        public delegate void OnAckAllDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals OnClearAll onto the control's thread.
        /// </summary>
        public delegate void OnClearAllDelegate(object sender, EventArgs e);

        /// <summary>
        /// Marshals SetupAlarmQueue onto the control's thread.
        /// </summary>
        public delegate void SetupAlarmQueueDelegate(ISIMLayout layout);

        /// <summary>
        /// The session given to Init; null before logon.
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// The alarms shown; null until the first refresh after Init.
        /// </summary>
        public ObservableCollection<AlarmData> AlarmList { get; set; }

        /// <summary>
        /// The IM layout that decides the queue's columns and operations.
        /// </summary>
        public ISIMLayout IMLayout { get; set; }

        /// <summary>
        /// This computer's sound for an alarm in the queue that needs acknowledging.
        /// </summary>
        public ISSound AckRequiredAlarmInQueue { get; set; }

        /// <summary>
        /// This computer's sound for a higher priority alarm in the queue.
        /// </summary>
        public ISSound HigherPriorityAlarmInQueue { get; set; }

        /// <summary>
        /// Icon of an alarm whose sound is off.
        /// </summary>
        public Image GreenSpeaker { get; set; }

        /// <summary>
        /// Icon of an alarm whose sound is playing.
        /// </summary>
        public Image RedSpeaker { get; set; }

        /// <summary>
        /// ID of the selected alarm.
        /// </summary>
        public uint SelectedID { get; set; }

        /// <summary>
        /// While true, selection changes of the grid are not acted on.
        /// </summary>
        public bool SuppressSelection { get; set; }

        /// <summary>
        /// The grid of alarms.
        /// </summary>
        public AlarmQueueDataGridView AlarmQueue { get; private set; }

        /// <summary>
        /// Constructor: builds the grid.
        /// </summary>
        public AlarmQueueControl()
        {
            this.AlarmQueue = new AlarmQueueDataGridView();
            this.AlarmQueue.Dock = DockStyle.Fill;
            this.AlarmQueue.ReadOnly = true;
            this.AlarmQueue.AllowUserToAddRows = false;
            this.AlarmQueue.AllowUserToDeleteRows = false;
            this.AlarmQueue.RowHeadersVisible = false;
            this.AlarmQueue.MultiSelect = false;
            this.AlarmQueue.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.Controls.Add(this.AlarmQueue);
        }

        /// <summary>
        /// Called at logon with the new session. AlarmList is reset, so the first refresh of the
        /// new session is seen as the first.
        /// </summary>
        public void Init(SessionInfo session)
        {
            this.Session = session;
            this.AlarmList = null;
        }

        /// <summary>
        /// Rebuilds the grid from AlarmList.
        /// </summary>
        public void OnRefresh(object sender, RefreshArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows a changed alarm list.
        /// </summary>
        public void AlarmChange(ObservableCollection<AlarmData> alarms)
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

        /// <summary>
        /// Returns the grid index of an alarm, or -1 when it is not in the queue.
        /// </summary>
        public int AlarmIndex(uint alarmID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects the alarm at a grid index.
        /// </summary>
        public void ChangeSelectedByIndex(int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets up the grid's columns and operations from an IM layout.
        /// </summary>
        public void SetupAlarmQueue(ISIMLayout layout)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the selected alarm.
        /// </summary>
        public void OnSelect(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Acknowledges the selected alarm.
        /// </summary>
        public void OnAck(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the selected alarm.
        /// </summary>
        public void OnClear(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Moves the selection up one alarm.
        /// </summary>
        public void OnUp(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Moves the selection down one alarm.
        /// </summary>
        public void OnDown(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Acknowledges every alarm in the queue.
        /// </summary>
        public void OnAckAll(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears every alarm in the queue.
        /// </summary>
        public void OnClearAll(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
