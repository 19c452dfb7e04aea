using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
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
        /// The IM layout that decides the queue's operations and their captions.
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
        /// Icon of an alarm whose sound is playing (one still to be acknowledged).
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
        /// The grid of alarms; each row's DataBoundItem is its AlarmData.
        /// </summary>
        public AlarmQueueDataGridView AlarmQueue { get; private set; }

        /// <summary>
        /// The alarms in the grid, in queue order (a copy of the list last shown).
        /// </summary>
        private BindingList<AlarmData> Shown { get; set; }

        /// <summary>
        /// IDs of the alarms shown so far in this session, to tell new alarms for the sounds;
        /// null until the first list is shown.
        /// </summary>
        private HashSet<uint> KnownAlarms { get; set; }

        /// <summary>
        /// Whether an alarm dialog of this queue is open.
        /// </summary>
        private bool DialogOpen { get; set; }

        private DataGridViewImageColumn soundColumn;
        private DataGridViewTextBoxColumn descriptionColumn;
        private DataGridViewTextBoxColumn cardColumn;
        private DataGridViewTextBoxColumn statusColumn;
        private DataGridViewTextBoxColumn commentsColumn;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem selectMenuItem;
        private ToolStripMenuItem ackMenuItem;
        private ToolStripMenuItem clearMenuItem;
        private ToolStripMenuItem ackAllMenuItem;
        private ToolStripMenuItem clearAllMenuItem;

        /// <summary>
        /// Constructor: builds the grid.
        /// </summary>
        public AlarmQueueControl()
        {
            this.Shown = new BindingList<AlarmData>();
            this.InitializeComponent();
            this.SetupAlarmQueue(null);
        }

        /// <summary>
        /// Called at logon with the new session. AlarmList is reset, so the first refresh of the
        /// new session is seen as the first. A layout set beforehand for this session (the
        /// Brineno view sets its own) is kept; otherwise the session's layout is used.
        /// </summary>
        public void Init(SessionInfo session)
        {
            this.Session = session;
            this.AlarmList = null;
            if (this.IMLayout == null || (session != null && this.IMLayout.Project != session.Project))
                this.IMLayout = session != null ? session.IMLayout : null;
            this.KnownAlarms = null;
            this.SelectedID = 0;
            this.ShowAlarms(null);
            this.SetupAlarmQueue(this.IMLayout);
        }

        /// <summary>
        /// Rebuilds the grid from AlarmList. May be called from the reading thread.
        /// </summary>
        public void OnRefresh(object sender, RefreshArgs args)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new EventHandler<RefreshArgs>(this.OnRefresh), sender, args);
                    return;
                }
                catch (InvalidOperationException)
                {
                    // No window above the queue has a handle: nothing is shown yet, so the
                    // refresh runs here.
                }
            }
            if (this.IMLayout == null && this.Session != null)
                this.SetupAlarmQueue(this.Session.IMLayout);
            this.ShowAlarms(this.AlarmList);
        }

        /// <summary>
        /// Shows a changed alarm list; a new alarm sounds this computer's alarm sound.
        /// </summary>
        public void AlarmChange(ObservableCollection<AlarmData> alarms)
        {
            this.ShowAlarms(alarms);
        }

        /// <summary>
        /// Shows the acknowledged or cleared status of one alarm: a cleared alarm leaves the
        /// queue.
        /// </summary>
        public void AlarmStatus(uint alarmID, bool ack, bool clear)
        {
            int index = this.IndexOfAlarm(alarmID);
            if (index < 0)
                return;
            if (clear)
            {
                this.SuppressSelection = true;
                try
                {
                    this.Shown.RemoveAt(index);
                }
                finally
                {
                    this.SuppressSelection = false;
                }
                this.TakeSelection();
            }
            else
            {
                this.Shown[index].Acked = ack;
                this.AlarmQueue.InvalidateRow(index);
            }
        }

        /// <summary>
        /// Returns the grid index of an alarm (by alarm ID, else by the ID of its point), or -1
        /// when it is not in the queue.
        /// </summary>
        public int AlarmIndex(uint alarmID)
        {
            int index = this.IndexOfAlarm(alarmID);
            if (index >= 0)
                return index;
            for (int i = 0; i < this.Shown.Count; i++)
            {
                if (this.Shown[i].PointID == alarmID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Selects the alarm at a grid index; an index outside the queue is ignored.
        /// </summary>
        public void ChangeSelectedByIndex(int index)
        {
            if (index < 0 || index >= this.AlarmQueue.Rows.Count)
                return;
            DataGridViewRow row = this.AlarmQueue.Rows[index];
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Visible)
                {
                    this.AlarmQueue.CurrentCell = cell;
                    break;
                }
            }
            this.AlarmQueue.ClearSelection();
            row.Selected = true;
            this.SelectedID = this.Shown[index].AlarmID;
        }

        /// <summary>
        /// Sets up the queue for an IM layout (null keeps the current one): the captions of the
        /// acknowledge and clear operations, and the sound column when there are icons.
        /// </summary>
        public void SetupAlarmQueue(ISIMLayout layout)
        {
            if (layout != null)
                this.IMLayout = layout;
            ISIMLayout current = this.GetLayout();
            this.ackMenuItem.Text = current.AckButtonText;
            this.clearMenuItem.Text = current.ClearButtonText;
            this.ackAllMenuItem.Text = current.AckButtonText + " All";
            this.clearAllMenuItem.Text = current.ClearButtonText + " All";
            this.soundColumn.Visible = this.GreenSpeaker != null || this.RedSpeaker != null;
            this.AlarmQueue.Invalidate();
        }

        /// <summary>
        /// Opens the selected alarm in the acknowledge/clear dialog.
        /// </summary>
        public void OnSelect(object sender, EventArgs e)
        {
            AlarmData alarm = this.GetSelectedAlarm();
            if (alarm != null)
                this.ShowAlarmDialog(alarm);
        }

        /// <summary>
        /// Acknowledges the selected alarm. One that still owes a report opens the dialog, where
        /// the comment must be given first.
        /// </summary>
        public void OnAck(object sender, EventArgs e)
        {
            AlarmData alarm = this.GetSelectedAlarm();
            if (alarm == null || this.Session == null)
                return;
            if (NeedsReport(alarm))
                this.ShowAlarmDialog(alarm);
            else
                this.Ack(alarm);
        }

        /// <summary>
        /// Clears the selected alarm. One that owes a report, or that the session refuses to clear
        /// (not acknowledged yet, or a comment needed), opens the dialog.
        /// </summary>
        public void OnClear(object sender, EventArgs e)
        {
            AlarmData alarm = this.GetSelectedAlarm();
            if (alarm == null || this.Session == null)
                return;
            if (NeedsReport(alarm))
            {
                this.ShowAlarmDialog(alarm);
                return;
            }
            if (this.GetLayout().ClearOperation == ClearOperation.Ignore)
                return;
            bool cleared, ackRequired, commentRequired;
            this.Session.ClearAlarm(alarm.AlarmID, alarm.Comments, out cleared, out ackRequired, out commentRequired);
            if (!cleared && (ackRequired || commentRequired))
                this.ShowAlarmDialog(alarm);
        }

        /// <summary>
        /// Moves the selection up one alarm.
        /// </summary>
        public void OnUp(object sender, EventArgs e)
        {
            int index = this.GetSelectedIndex();
            this.ChangeSelectedByIndex(index < 0 ? this.Shown.Count - 1 : Math.Max(index - 1, 0));
        }

        /// <summary>
        /// Moves the selection down one alarm.
        /// </summary>
        public void OnDown(object sender, EventArgs e)
        {
            int index = this.GetSelectedIndex();
            this.ChangeSelectedByIndex(index < 0 ? 0 : Math.Min(index + 1, this.Shown.Count - 1));
        }

        /// <summary>
        /// Acknowledges every alarm in the queue that waits for it; alarms that owe a report are
        /// left for the dialog.
        /// </summary>
        public void OnAckAll(object sender, EventArgs e)
        {
            if (this.Session == null)
                return;
            foreach (AlarmData alarm in new List<AlarmData>(this.Shown))
            {
                if (!NeedsReport(alarm))
                    this.Ack(alarm);
            }
        }

        /// <summary>
        /// Clears every alarm in the queue that may be cleared; alarms that owe a report or still
        /// need acknowledging stay.
        /// </summary>
        public void OnClearAll(object sender, EventArgs e)
        {
            if (this.Session == null || this.GetLayout().ClearOperation == ClearOperation.Ignore)
                return;
            foreach (AlarmData alarm in new List<AlarmData>(this.Shown))
            {
                if (NeedsReport(alarm))
                    continue;
                bool cleared, ackRequired, commentRequired;
                this.Session.ClearAlarm(alarm.AlarmID, alarm.Comments, out cleared, out ackRequired, out commentRequired);
            }
        }

        /// <summary>
        /// Acknowledges an alarm that waits for it; when the layout's acknowledge also clears,
        /// the alarm is cleared too.
        /// </summary>
        private void Ack(AlarmData alarm)
        {
            if (!alarm.AckRequired || alarm.Acked)
                return;
            this.Session.AckAlarm(alarm.AlarmID, alarm.Comments);
            if (this.GetLayout().AckOperation > AckOperation.AckComment)
            {
                bool cleared, ackRequired, commentRequired;
                this.Session.ClearAlarm(alarm.AlarmID, alarm.Comments, out cleared, out ackRequired, out commentRequired);
            }
        }

        /// <summary>
        /// Whether an alarm needs a report that has not been given.
        /// </summary>
        private static bool NeedsReport(AlarmData alarm)
        {
            return alarm.ReportRequired && string.IsNullOrWhiteSpace(alarm.Comments);
        }

        /// <summary>
        /// The layout in force: the queue's, else the session's, else the defaults.
        /// </summary>
        private ISIMLayout GetLayout()
        {
            if (this.IMLayout != null)
                return this.IMLayout;
            if (this.Session != null && this.Session.IMLayout != null)
                return this.Session.IMLayout;
            return new ISIMLayout();
        }

        /// <summary>
        /// Opens the acknowledge/clear dialog for an alarm, one at a time.
        /// </summary>
        private void ShowAlarmDialog(AlarmData alarm)
        {
            if (this.Session == null || this.DialogOpen)
                return;
            this.DialogOpen = true;
            try
            {
                using (AlarmDialog dialog = new AlarmDialog(this.Session, this.GetLayout(), alarm))
                {
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    dialog.ShowDialog(this.FindForm());
                }
            }
            finally
            {
                this.DialogOpen = false;
            }
        }

        /// <summary>
        /// The selected alarm: the grid's selected row, else the alarm with SelectedID.
        /// </summary>
        private AlarmData GetSelectedAlarm()
        {
            int index = this.GetSelectedIndex();
            return index >= 0 ? this.Shown[index] : null;
        }

        /// <summary>
        /// Grid index of the selected alarm, or -1.
        /// </summary>
        private int GetSelectedIndex()
        {
            if (this.AlarmQueue.SelectedRows.Count > 0 && this.AlarmQueue.SelectedRows[0].Index < this.Shown.Count)
                return this.AlarmQueue.SelectedRows[0].Index;
            return this.SelectedID != 0 ? this.IndexOfAlarm(this.SelectedID) : -1;
        }

        /// <summary>
        /// Grid index of the alarm with an alarm ID, or -1.
        /// </summary>
        private int IndexOfAlarm(uint alarmID)
        {
            for (int i = 0; i < this.Shown.Count; i++)
            {
                if (this.Shown[i].AlarmID == alarmID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Shows a list of alarms (null: none), keeping the selected alarm selected while it is
        /// in the list, and sounds the computer's sound for new alarms.
        /// </summary>
        private void ShowAlarms(ObservableCollection<AlarmData> alarms)
        {
            List<AlarmData> list = new List<AlarmData>();
            if (alarms != null)
            {
                // The session changes its list on the reading thread; a copy is shown.
                lock (alarms)
                {
                    foreach (AlarmData alarm in alarms)
                    {
                        if (alarm != null)
                            list.Add(alarm);
                    }
                }
            }

            this.PlayNewAlarmSound(alarms != null ? list : null);

            uint selectedID = this.SelectedID;
            this.SuppressSelection = true;
            try
            {
                this.Shown.RaiseListChangedEvents = false;
                this.Shown.Clear();
                foreach (AlarmData alarm in list)
                    this.Shown.Add(alarm);
                this.Shown.RaiseListChangedEvents = true;
                this.Shown.ResetBindings();

                int index = selectedID != 0 ? this.IndexOfAlarm(selectedID) : -1;
                if (index >= 0)
                    this.ChangeSelectedByIndex(index);
            }
            finally
            {
                this.SuppressSelection = false;
            }
            this.TakeSelection();
        }

        /// <summary>
        /// Sounds HigherPriorityAlarmInQueue when a new alarm comes ahead of one already shown,
        /// else AckRequiredAlarmInQueue when a new alarm waits for acknowledging. Nothing sounds
        /// for the alarms of the first list, nor while the queue is hidden.
        /// </summary>
        private void PlayNewAlarmSound(List<AlarmData> list)
        {
            if (list == null)
                return;
            HashSet<uint> known = this.KnownAlarms;
            this.KnownAlarms = new HashSet<uint>();
            foreach (AlarmData alarm in list)
                this.KnownAlarms.Add(alarm.AlarmID);
            if (known == null || !this.Visible || this.Session == null)
                return;

            bool higher = false;
            bool ackRequired = false;
            bool olderSeen = false;
            // Walking from the end, a new alarm with a known alarm after it is ahead of it.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (known.Contains(list[i].AlarmID))
                {
                    olderSeen = true;
                    continue;
                }
                higher |= olderSeen;
                ackRequired |= list[i].AckRequired && !list[i].Acked;
            }
            if (higher && this.HigherPriorityAlarmInQueue != null)
                ISLiveView.PlaySound(this.Session, this.HigherPriorityAlarmInQueue);
            else if (ackRequired && this.AckRequiredAlarmInQueue != null)
                ISLiveView.PlaySound(this.Session, this.AckRequiredAlarmInQueue);
        }

        /// <summary>
        /// Makes SelectedID follow the grid's selection (0 when none).
        /// </summary>
        private void TakeSelection()
        {
            if (this.SuppressSelection)
                return;
            int index = this.AlarmQueue.SelectedRows.Count > 0 ? this.AlarmQueue.SelectedRows[0].Index : -1;
            this.SelectedID = index >= 0 && index < this.Shown.Count ? this.Shown[index].AlarmID : 0;
        }

        /// <summary>
        /// The user or the code moved the selection.
        /// </summary>
        private void OnGridSelectionChanged(object sender, EventArgs e)
        {
            this.TakeSelection();
        }

        /// <summary>
        /// Fills the sound, status and colour of a row from its alarm.
        /// </summary>
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.Shown.Count)
                return;
            AlarmData alarm = this.Shown[e.RowIndex];
            bool waiting = alarm.AckRequired && !alarm.Acked;
            if (e.ColumnIndex == this.soundColumn.Index)
            {
                e.Value = waiting ? this.RedSpeaker : this.GreenSpeaker;
                e.FormattingApplied = true;
            }
            else if (e.ColumnIndex == this.statusColumn.Index)
            {
                e.Value = alarm.Acked ? "Acknowledged" : waiting ? "Unacknowledged" : "Active";
                e.FormattingApplied = true;
            }
            if (waiting)
                e.CellStyle.ForeColor = Color.Red;
        }

        /// <summary>
        /// A double-click on an alarm opens it.
        /// </summary>
        private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < this.Shown.Count)
            {
                this.ChangeSelectedByIndex(e.RowIndex);
                this.OnSelect(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A right-click selects the alarm under the mouse before the menu opens.
        /// </summary>
        private void OnCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.RowIndex < this.Shown.Count)
                this.ChangeSelectedByIndex(e.RowIndex);
        }

        /// <summary>
        /// The menu offers the operations that apply.
        /// </summary>
        private void OnMenuOpening(object sender, CancelEventArgs e)
        {
            AlarmData alarm = this.GetSelectedAlarm();
            bool loggedOn = this.Session != null;
            this.selectMenuItem.Enabled = loggedOn && alarm != null;
            this.ackMenuItem.Enabled = loggedOn && alarm != null && alarm.AckRequired && !alarm.Acked;
            this.clearMenuItem.Enabled = loggedOn && alarm != null;
            this.ackAllMenuItem.Enabled = loggedOn && this.Shown.Count > 0;
            this.clearAllMenuItem.Enabled = loggedOn && this.Shown.Count > 0;
        }

        /// <summary>
        /// Disposes the grid's context menu with the control (it is not one of its child controls).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.contextMenuStrip != null)
                this.contextMenuStrip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, its columns and its menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.AlarmQueue = new AlarmQueueDataGridView();
            this.soundColumn = new DataGridViewImageColumn();
            this.descriptionColumn = new DataGridViewTextBoxColumn();
            this.cardColumn = new DataGridViewTextBoxColumn();
            this.statusColumn = new DataGridViewTextBoxColumn();
            this.commentsColumn = new DataGridViewTextBoxColumn();
            this.contextMenuStrip = new ContextMenuStrip();
            this.selectMenuItem = new ToolStripMenuItem();
            this.ackMenuItem = new ToolStripMenuItem();
            this.clearMenuItem = new ToolStripMenuItem();
            this.ackAllMenuItem = new ToolStripMenuItem();
            this.clearAllMenuItem = new ToolStripMenuItem();
            this.SuspendLayout();
            //
            // soundColumn
            //
            this.soundColumn.Name = "Sound";
            this.soundColumn.HeaderText = string.Empty;
            this.soundColumn.Width = 24;
            this.soundColumn.ImageLayout = DataGridViewImageCellLayout.Zoom;
            this.soundColumn.DefaultCellStyle.NullValue = null;
            //
            // descriptionColumn
            //
            this.descriptionColumn.Name = "Description";
            this.descriptionColumn.HeaderText = "Description";
            this.descriptionColumn.DataPropertyName = "Description";
            this.descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionColumn.FillWeight = 50;
            //
            // cardColumn
            //
            this.cardColumn.Name = "Card";
            this.cardColumn.HeaderText = "Card";
            this.cardColumn.DataPropertyName = "Card";
            this.cardColumn.Width = 160;
            //
            // statusColumn
            //
            this.statusColumn.Name = "Status";
            this.statusColumn.HeaderText = "Status";
            this.statusColumn.Width = 110;
            //
            // commentsColumn
            //
            this.commentsColumn.Name = "Comments";
            this.commentsColumn.HeaderText = "Comments";
            this.commentsColumn.DataPropertyName = "Comments";
            this.commentsColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.commentsColumn.FillWeight = 30;
            //
            // AlarmQueue
            //
            this.AlarmQueue.AutoGenerateColumns = false;
            this.AlarmQueue.Columns.AddRange(new DataGridViewColumn[] {
                this.soundColumn, this.descriptionColumn, this.cardColumn, this.statusColumn, this.commentsColumn});
            this.AlarmQueue.Dock = DockStyle.Fill;
            this.AlarmQueue.ReadOnly = true;
            this.AlarmQueue.AllowUserToAddRows = false;
            this.AlarmQueue.AllowUserToDeleteRows = false;
            this.AlarmQueue.AllowUserToResizeRows = false;
            this.AlarmQueue.RowHeadersVisible = false;
            this.AlarmQueue.MultiSelect = false;
            this.AlarmQueue.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.AlarmQueue.Name = "AlarmQueue";
            this.AlarmQueue.ContextMenuStrip = this.contextMenuStrip;
            this.AlarmQueue.DataSource = this.Shown;
            this.AlarmQueue.SelectionChanged += this.OnGridSelectionChanged;
            this.AlarmQueue.CellFormatting += this.OnCellFormatting;
            this.AlarmQueue.CellDoubleClick += this.OnCellDoubleClick;
            this.AlarmQueue.CellMouseDown += this.OnCellMouseDown;
            //
            // contextMenuStrip
            //
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.selectMenuItem, this.ackMenuItem, this.clearMenuItem, new ToolStripSeparator(), this.ackAllMenuItem, this.clearAllMenuItem});
            this.contextMenuStrip.Opening += this.OnMenuOpening;
            this.selectMenuItem.Text = "Open...";
            this.selectMenuItem.Click += this.OnSelect;
            this.ackMenuItem.Click += this.OnAck;
            this.clearMenuItem.Click += this.OnClear;
            this.ackAllMenuItem.Click += this.OnAckAll;
            this.clearAllMenuItem.Click += this.OnClearAll;
            //
            // AlarmQueueControl
            //
            this.Controls.Add(this.AlarmQueue);
            this.Name = "AlarmQueueControl";
            this.Size = new Size(400, 150);
            this.ResumeLayout(false);
        }
    }
}
