/*
 * Hosts the alarm queue panel docked at the bottom of the main window, with a queue tab and a
 * debug log tab that a right-click menu on the tabs shows or hides. Once Init has subscribed it to
 * the session, it forwards refresh, alarm-change, alarm-status, node-change and action events to
 * its own AlarmQueueControl, to every popup queue form in the live view and to the main form's
 * Brineno view. Alarm, status, action and node updates are posted through BeginInvoke, so they run
 * later on the UI thread in the order posted. Debug text arrives through AddDebugText and is
 * appended to a text box whose length is capped.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
    public class ISAlarmQueue: Panel, IClientView
    {
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage queueControlTab;
        private TabPage monitorControlTab;
        private TabPage debugTab;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem showHideDebugMenuItem;
        /// <summary>
        /// These are the Win32 message and scroll-bar code passed to SendMessage to move a text
        /// box's vertical scroll position to the end.
        /// </summary>
        private const int WM_VSCROLL = 277; // Vertical scroll 
        private const int SB_BOTTOM = 7; // Scroll to bottom 
        /// <summary>
        /// This Win32 message turns a window's repainting off (wParam 0) or back on (wParam 1), and
        /// AddOutputText wraps its text changes in it.
        /// </summary>
        private const int WM_SETREDRAW = 11;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public SessionInfo Session { get; set; }
        public ISDesignView DesignView { get; set; }
        public ISLiveView LiveView { get; set; }
        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }
        private TextBox MonitorControl { get; set; }
        private TextBox OutputDebug { get; set; }
        private AlarmQueueControl AlarmQueue { get; set; }

        /// <summary>
        /// Set at the end of Init; until then AddDebugText drops all text.
        /// </summary>
        public bool Initialized { get; set; }
        public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }

        /// <summary>
        /// Builds the designer controls, then adds the queue control and two text boxes. The
        /// monitor and debug tabs are then taken out of the tab control, so only the queue tab
        /// shows until OnShowHideDebug adds the debug tab back.
        /// </summary>
        public ISAlarmQueue()
        {
            this.InitializeComponent();
            this.SizeChanged += this.OnSizeChanged;
            this.tabControl.Alignment = TabAlignment.Bottom;
            this.AlarmQueue = new AlarmQueueControl();
            this.queueControlTab.Controls.Add(this.AlarmQueue);
            this.MonitorControl = new TextBox();
            this.MonitorControl.Multiline = true;
            this.MonitorControl.Dock = DockStyle.Fill;
            this.MonitorControl.Visible = false;
            this.monitorControlTab.Controls.Add(this.MonitorControl);
            this.tabControl.TabPages.Remove(monitorControlTab);
            this.OutputDebug = new TextBox();
            this.OutputDebug.Multiline = true;
            this.OutputDebug.Dock = DockStyle.Fill;
            this.OutputDebug.ScrollBars = ScrollBars.Vertical;
            this.debugTab.Controls.Add(this.OutputDebug);
            this.tabControl.TabPages.Remove(debugTab);
        }

        /// <summary>
        /// Stores the views and the handler, then subscribes to the session's events. It must be
        /// called with a non-null session before any handler below can run, and calling it again
        /// would attach each handler a second time.
        /// </summary>
        public void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, 
            EventHandler<LogMessageArgs> outputDebugHandler)
        {
            Session = session;
            DesignView = designView;
            LiveView = liveView;
            OutputDebugHandler = outputDebugHandler;
            Session.Refresh += this.OnRefresh;
            Session.AlarmChange += this.OnAlarmChange;
            Session.AlarmStatus += this.OnAlarmStatus;
            Session.AlarmList.CollectionChanged += this.OnAlarmListChanged;
            Session.ExecuteAction += this.OnExecuteAction;
            Session.NodeChanged += this.OnNodeChanged;
            AlarmQueue.Init(session);
            Initialized = true;
        }

        /// <summary>
        /// The queue control is not docked, so its size is copied from its tab page whenever this
        /// panel resizes.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            AlarmQueue.Size = queueControlTab.Size;
        }

        public void OnLogoff()
        {
            OutputDebug.Text = string.Empty;
        }

        /// <summary>
        /// Any change to the session's alarm list becomes a generic alarm change with an empty
        /// AlarmData and bringToFront false, so each view reloads from the full list without
        /// activating the main form. The first call already posts AlarmChange to the popups and the
        /// Brineno view; the loop and the last call also run those views' own OnAlarmChange
        /// handlers.
        /// </summary>
        public void OnAlarmListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnAlarmChange(sender, new AlarmArgs(0, new AlarmData(), false));
            foreach (PopUpQueueForm popUpQueueForm in this.LiveView.PopupQueues.Values)
            {
                popUpQueueForm.OnAlarmChange(sender, new AlarmArgs(0, new AlarmData(), false));
            }
            DesktopClientForm.MainForm.BrinenoView.OnAlarmChange(sender, new AlarmArgs(0, new AlarmData(), false));
        }

        /// <summary>
        /// Passes the refresh on to the queue control, every popup queue form and the Brineno view,
        /// synchronously on the calling thread.
        /// </summary>
        public void OnRefresh(object sender, RefreshArgs args)
        {
            // The queue control has no list until this method first assigns one. While that holds,
            // auto-popup queues that already hold unfiltered alarms are opened at their stored
            // positions; later refreshes skip this while the list stays non-null.
            if (AlarmQueue.AlarmList == null)
            {
                foreach (ISPopupQueue popUpQueue in Session.Project.Root_PopupQueues)
                {
                    if (popUpQueue.AutoPopup)
                    {
                        if (popUpQueue.HasUnfilteredAlarms(Session.AlarmList))
                            LiveView.OnPopupQueue(this, new PopupArgs(popUpQueue.ID, true, false, popUpQueue.PopupX,
                                popUpQueue.PopupY));
                    }
                }
            }

            // Both flags and the list are assigned before AlarmQueue.OnRefresh runs, so that
            // refresh sees them.
            AlarmQueue.AckRequiredAlarmInQueue = Session.Computer.AckRequiredAlarmInQueue;
            AlarmQueue.HigherPriorityAlarmInQueue = Session.Computer.HigherPriorityAlarmInQueue;
            AlarmQueue.AlarmList = Session.AlarmList;
            AlarmQueue.OnRefresh(sender, args);
            foreach (PopUpQueueForm popUpQueueForm in LiveView.PopupQueues.Values)
            {
                popUpQueueForm.OnRefresh(sender, args);
            }

            DesktopClientForm.MainForm.BrinenoView.OnRefreshAlarmQueue(sender, args);
        }

        public delegate void AlarmChangeDelegate(AlarmData alarm, bool bringToFront);

        /// <summary>
        /// Runs on the UI thread via BeginInvoke and reloads the queue from the whole session alarm
        /// list rather than from the single alarm passed in.
        /// </summary>
        private void AlarmChange(AlarmData alarm, bool bringToFront)
        {
            if (bringToFront)
                DesktopClientForm.MainForm.Activate();
            AlarmQueue.AlarmChange(Session.AlarmList);
        }

        /// <summary>
        /// Each BeginInvoke posts to this control's thread and returns at once. The targets run in
        /// the order posted: the own queue first, then each popup form, then the Brineno view. The
        /// values in args are read into the object arrays now, when the calls are posted.
        /// </summary>
        public void OnAlarmChange(object sender, AlarmArgs args)
        {
            BeginInvoke(new AlarmChangeDelegate(AlarmChange),
                new object[] {args.Alarm, args.BringToFront});
            foreach (PopUpQueueForm popUpQueueForm in LiveView.PopupQueues.Values)
            {
                BeginInvoke(new PopUpQueueForm.AlarmChangeDelegate(popUpQueueForm.AlarmChange),
                    new object[] { args.Alarm });
            }
            BeginInvoke(new ISBrinenoView.AlarmChangeDelegate(DesktopClientForm.MainForm.BrinenoView.AlarmChange),
                new object[] { args.Alarm });
        }

        public delegate void AlarmStatusDelegate(uint alarmID, bool ack, bool clear);

        private void AlarmStatus(uint alarmID, bool ack, bool clear)
        {
            AlarmQueue.AlarmStatus(alarmID, ack, clear);
        }

        /// <summary>
        /// Follows the same pattern as OnAlarmChange, carrying one alarm's ID and its acknowledged
        /// and cleared flags.
        /// </summary>
        public void OnAlarmStatus(object sender, AlarmStatusArgs args)
        {
            BeginInvoke(new AlarmStatusDelegate(AlarmStatus),
                new object[] {args.AlarmID, args.Acked, args.Cleared}); 
            foreach (PopUpQueueForm popUpQueueForm in LiveView.PopupQueues.Values)
            {
                BeginInvoke(new PopUpQueueForm.AlarmStatusDelegate(popUpQueueForm.AlarmStatus),
                    new object[] { args.AlarmID, args.Acked, args.Cleared });
            }
            BeginInvoke(new ISBrinenoView.AlarmStatusDelegate(DesktopClientForm.MainForm.BrinenoView.AlarmStatus),
                new object[] { args.AlarmID, args.Acked, args.Cleared });
        }

        /// <summary>
        /// UInt32.MaxValue means there is no target alarm, so the selection is left as it is and
        /// true is returned. Otherwise the alarm's row index is looked up; if it is found (not -1),
        /// a change of selection to that row is posted. The result tells whether the alarm was
        /// found.
        /// </summary>
        private bool ChangeSelectedByPoint(uint targetID)
        {
            if (targetID != UInt32.MaxValue)
            {
                int index = AlarmQueue.AlarmIndex(targetID);
                if (index != -1)
                    BeginInvoke(new AlarmQueueControl.ChangeSelectedByIndexDelegate(AlarmQueue.ChangeSelectedByIndex),
                                new object[] {index});
                return index != -1;
            }

            return true;
        }

        /// <summary>
        /// For actions that carry a TargetID, the selection change is posted first and the command
        /// second; both go through this control's BeginInvoke, so they run in that order and
        /// Select, Ack and Clear act on the targeted row. If the target is not in the queue, the
        /// command still runs on the row already selected. Actions not listed here are ignored.
        /// </summary>
        private void OnExecuteAction(object sender, ExecuteActionArgs e)
        {
            switch (e.Action)
            {
                case ActionType.ATAlarmQueueSelect:
                {
                    ChangeSelectedByPoint(e.TargetID);
                    BeginInvoke(new AlarmQueueControl.OnSelectDelegate(AlarmQueue.OnSelect),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueueSelectFirst:
                {
                    // SelectFirst always targets row 0, the top of the queue.
                    BeginInvoke(new AlarmQueueControl.ChangeSelectedByIndexDelegate(AlarmQueue.ChangeSelectedByIndex),
                        new object[] { 0 });
                    BeginInvoke(new AlarmQueueControl.OnSelectDelegate(AlarmQueue.OnSelect),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueuePoint:
                {
                    ChangeSelectedByPoint(e.TargetID);
                }
                break;
                case ActionType.ATAlarmQueueAck:
                {
                    ChangeSelectedByPoint(e.TargetID);
                    BeginInvoke(new AlarmQueueControl.OnAckDelegate(AlarmQueue.OnAck),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueueClear:
                {
                    ChangeSelectedByPoint(e.TargetID);
                    BeginInvoke(new AlarmQueueControl.OnClearDelegate(AlarmQueue.OnClear),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueueUp:
                {
                    BeginInvoke(new AlarmQueueControl.OnUpDelegate(AlarmQueue.OnUp),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueueDown:
                {
                    BeginInvoke(new AlarmQueueControl.OnDownDelegate(AlarmQueue.OnDown),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueueAckAll:
                {
                    BeginInvoke(new AlarmQueueControl.OnAckAllDelegate(AlarmQueue.OnAckAll),
                        new object[] { sender, new EventArgs() });
                }
                break;
                case ActionType.ATAlarmQueueClearAll:
                {
                    BeginInvoke(new AlarmQueueControl.OnClearAllDelegate(AlarmQueue.OnClearAll),
                        new object[] { sender, new EventArgs() });
                }
                break;
            }
        }

        private delegate void AddOutputTextDelegate(TextBox textBox, string output);

        /// <summary>
        /// Runs on the text box's thread. Output that is empty or whitespace, or that arrives while
        /// the debug tab is hidden, is dropped. Repainting is switched off during the change and
        /// switched back on after scrolling to the end, so the box redraws once.
        /// </summary>
        private void AddOutputText(TextBox textBox, string output)
        {
            if (string.IsNullOrWhiteSpace(output))
                return;
            if (tabControl.TabPages.Contains(debugTab))
            {
                lock (textBox)
                {
                    SendMessage(textBox.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
                    // Text is capped at 65536/2 = 32768 characters by cutting whole leading lines.
                    // index walks from newline to newline, starting the search at 1 so a newline
                    // at position 0 is skipped, until the old text after index plus the output
                    // fits. With 32000 characters held, 1000 new and newlines at 100 and 250:
                    // 33000-100 = 32900 is still too long, 33000-250 = 32750 fits, so text from
                    // position 252 on is kept.
                    if (textBox.Text.Length + output.Length > 65536/2)
                    {
                        int index = 0;
                        while (textBox.Text.Length + output.Length - index > 65536/2)
                        {
                            index = textBox.Text.IndexOf(Environment.NewLine, index + 1);
                            // With no further newline, index is set so the Substring below starts
                            // at the end of the old text; all of it is dropped and only the output
                            // remains.
                            if (index == -1)
                            {
                                index = textBox.Text.Length - Environment.NewLine.Length;
                                break;
                            }
                        }
                        textBox.Text = textBox.Text.Substring(index + Environment.NewLine.Length) + output;
                    }
                    else
                        textBox.Text += output;
                    SendMessage(textBox.Handle, WM_VSCROLL, new IntPtr(SB_BOTTOM), IntPtr.Zero);
                    SendMessage(textBox.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Can be called from any thread; nothing is written before Init has run.
        /// </summary>
        public void AddDebugText(string output)
        {
            if (Initialized)
            {
                // Reading Handle makes sure the text box's window exists, which BeginInvoke needs.
                var hndl = this.OutputDebug.Handle;
                OutputDebug.BeginInvoke(new AddOutputTextDelegate(AddOutputText), new object[] { OutputDebug, output });
            }
        }
        /// <summary>
        /// Always allows leaving this view.
        /// </summary>
        public bool ViewChangeAllowed()
        {
            return true;
        }

        /// <summary>
        /// Toggles the debug tab. While the tab is removed, AddOutputText discards incoming debug
        /// text.
        /// </summary>
        private void OnShowHideDebug(object sender, EventArgs e)
        {
            if (tabControl.TabPages.Contains(debugTab))
                tabControl.TabPages.Remove(debugTab);
            else
                tabControl.TabPages.Add(debugTab);
        }

        /// <summary>
        /// A right click on any tab header opens the context menu at the click point. The item's
        /// text is set from whether the debug tab is currently shown.
        /// </summary>
        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                for (int i = 0; i < tabControl.TabCount; i++)
                {
                    if (tabControl.GetTabRect(i).Contains(e.Location))
                    {
                        showHideDebugMenuItem.Text = tabControl.TabPages.Contains(debugTab)? "Hide Debug": "Show Debug";
                        contextMenuStrip.Show(this, e.Location);
                        break;
                    }
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Looks up the changed node's ID as a layout. The main queue and each popup queue whose
        /// layout is that same object are rebuilt on the UI thread by their own SetupAlarmQueue.
        /// </summary>
        private void OnNodeChanged(object sender, RefreshArgs e)
        {
            var imLayout = Session.Project.FindNode<ISIMLayout>(e.ObjectID);
            if (AlarmQueue.IMLayout == imLayout)
            {
                this.BeginInvoke(new AlarmQueueControl.SetupAlarmQueueDelegate(AlarmQueue.SetupAlarmQueue),
                    new object[] { imLayout });
            }
            foreach (var popUp in LiveView.PopupQueues.Values)
            {
                if (popUp.AlarmQueueControl.IMLayout == imLayout)
                {
                    this.BeginInvoke(new AlarmQueueControl.SetupAlarmQueueDelegate(popUp.AlarmQueueControl.SetupAlarmQueue),
                        new object[] { imLayout });
                }
            }
        }

        public void OnLeaveView()
        {
        }

        public void OnEnterView()
        {
        }

        /// <summary>
        /// Disposing the designer container also disposes the context menu it owns, before the base
        /// panel is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All three tabs are added here and the constructor then removes the monitor and debug
        /// tabs. The menu item starts as "Hide Debug", but OnMouseClick resets its text on each
        /// right click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.queueControlTab = new System.Windows.Forms.TabPage();
            this.monitorControlTab = new System.Windows.Forms.TabPage();
            this.debugTab = new System.Windows.Forms.TabPage();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showHideDebugMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.queueControlTab);
            this.tabControl.Controls.Add(this.monitorControlTab);
            this.tabControl.Controls.Add(this.debugTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(200, 80);
            this.tabControl.TabIndex = 0;
            this.tabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            // 
            // queueControlTab
            // 
            this.queueControlTab.Location = new System.Drawing.Point(4, 22);
            this.queueControlTab.Name = "queueControlTab";
            this.queueControlTab.Padding = new System.Windows.Forms.Padding(3);
            this.queueControlTab.Size = new System.Drawing.Size(192, 54);
            this.queueControlTab.TabIndex = 0;
            this.queueControlTab.Text = "Queue Control";
            this.queueControlTab.UseVisualStyleBackColor = true;
            // 
            // monitorControlTab
            // 
            this.monitorControlTab.Location = new System.Drawing.Point(4, 22);
            this.monitorControlTab.Name = "monitorControlTab";
            this.monitorControlTab.Padding = new System.Windows.Forms.Padding(3);
            this.monitorControlTab.Size = new System.Drawing.Size(192, 54);
            this.monitorControlTab.TabIndex = 1;
            this.monitorControlTab.Text = "Monitor Control";
            this.monitorControlTab.UseVisualStyleBackColor = true;
            // 
            // debugTab
            // 
            this.debugTab.Location = new System.Drawing.Point(4, 22);
            this.debugTab.Name = "debugTab";
            this.debugTab.Size = new System.Drawing.Size(192, 54);
            this.debugTab.TabIndex = 2;
            this.debugTab.Text = "Debug";
            this.debugTab.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHideDebugMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(138, 26);
            // 
            // showHideDebugMenuItem
            // 
            this.showHideDebugMenuItem.Name = "showHideDebugMenuItem";
            this.showHideDebugMenuItem.Size = new System.Drawing.Size(137, 22);
            this.showHideDebugMenuItem.Text = "Hide Debug";
            this.showHideDebugMenuItem.Click += new System.EventHandler(this.OnShowHideDebug);
            // 
            // ISAlarmQueue
            // 
            this.Controls.Add(this.tabControl);
            this.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Size = new System.Drawing.Size(200, 80);
            this.tabControl.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
