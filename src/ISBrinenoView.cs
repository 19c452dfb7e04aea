/*
 * Shows a live map of screen objects together with an alarm queue and a grid of tag holders with a
 * photo panel. Init wires the session's database and alarm-queue events and sends the first tag
 * query; the query result comes back through OnDBTableData and is moved onto the UI thread with
 * BeginInvoke before OnRefresh rebuilds the grid. Added or updated SingleCard rows re-run the
 * whole query, and deleted ones are removed from the grid by token id. When an alarm is selected,
 * the tag number is read from its card text, the matching grid row is looked up, and its stored
 * photo bytes are shown. Init has to run before any handler here, because every handler reads
 * Session.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.ProductImages;

namespace CaldaVan.DesktopClient
{
    public partial class ISBrinenoView : ISLiveView
    {
        /// <summary>
        /// InitializeComponent has to run first so the buttons and the alarm queue exist before
        /// their images are set. The speaker images are shrunk to 20x20 thumbnails for the alarm
        /// queue.
        /// </summary>
        public ISBrinenoView()
        {
            InitializeComponent();
            openAreaButton.Image = Loader.GetImage("av_openarea.png");
            closeAreaButton.Image = Loader.GetImage("av_closearea.png");
            tagEditButton.Image = Loader.GetImage("av_tagedit.png");
            reportsButton.Image = Loader.GetImage("av_reports.png");
            quickTransferButton.Image = Loader.GetImage("av_transfer.png");
            alarmNotesButton.Image = Loader.GetImage("av_alarmnotes.png");
            AlarmQueue.GreenSpeaker = Loader.GetImage("speaker-green.jpg").
                                      GetThumbnailImage(20, 20, null, IntPtr.Zero);
            AlarmQueue.RedSpeaker = Loader.GetImage("speaker-red.jpg").
                                    GetThumbnailImage(20, 20, null, IntPtr.Zero);
            // These three styles make the control paint in one double-buffered pass from WM_PAINT.
            // Together with the empty OnPaintBackground, this keeps the background from being
            // erased between frames.
            SetStyle(ControlStyles.UserPaint |
              ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Each delegate matches one target method, so BeginInvoke can pass that method its event
        /// arguments on the UI thread.
        /// </summary>
        public delegate void AlarmChangeDelegate(AlarmData alarm);
        public delegate void AlarmStatusDelegate(uint alarmID, bool ack, bool clear);
        public delegate void OnRefreshDelegate(string queryID, string table,
          List<ColumnInfo> columns, List<List<object>> rows);
        public delegate void RowAddedDelegate(string table,
          List<ColumnInfo> columns, List<object> row);
        public delegate void RowDeletedDelegate(string table,
          List<ColumnInfo> columns, List<object> row);
        public delegate void RowUpdatedDelegate(string table,
          List<ColumnInfo> columns, List<object> row);

        /// <summary>
        /// This is the surface that OnPaintMap draws the screen objects into.
        /// </summary>
        public override Panel MapPanel => mapPanel;

        public override void Init(SessionInfo session, ISLiveView liveView,
          ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
          // base.Init runs first, and every line after it reads Session.
          base.Init(session, liveView, designView, outputDebugHandler);
          // For an ordinary event, removing a handler that was never attached does nothing, so
          // these lines are harmless on a fresh session.
          Session.PlaySound -= OnPlaySound;
          Session.Popup -= OnPopUp;
          Session.PopupQueue -= OnPopupQueue;
          Session.ZoneReport -= OnZoneReport;
          Session.Authenticate -= OnAuthenticate;
          Session.TempPulse -= OnTempPulse;
          // The queue gets the user's default layout before its own Init runs with the session.
          AlarmQueue.IMLayout = Session.User.DefaultLogon.IMLayout;
          AlarmQueue.Init(session);
          // Selecting a row in the queue drives the name label and photo through
          // OnAlarmQueueSelectionChanged.
          AlarmQueue.AlarmQueue.SelectionChanged += OnAlarmQueueSelectionChanged;
          // The options are kept in locals: Visible reads false while this view is still hidden.
          // tagPanel stays visible if either the grid or the photo panel is shown.
          bool gridVisible = Session.User.GetViewOption(UserViewOptions.BrinenoTagGridVisible);
          bool photoVisible = Session.User.GetViewOption(UserViewOptions.BrinenoTagPhotoVisible);
          tagGrid.Visible = gridVisible;
          tagDetailsPanel.Visible = photoVisible;
          tagHolderPictureBox.Visible = photoVisible;
          tagPanel.Visible = gridVisible || photoVisible;
          // The database handlers are attached before RefreshTagGrid sends its query, so its
          // result set can reach OnDBTableData.
          Session.DBTableData += OnDBTableData;
          Session.DBRowAdded += OnDBRowAdded;
          Session.DBRowUpdated += OnDBRowUpdated;
          Session.DBRowDeleted += OnDBRowDeleted;
          RefreshTagGrid();
        }

        /// <summary>
        /// This override and the three that follow only forward to the base class. The designer
        /// connects the map panel's mouse events and the timer tick to them.
        /// </summary>
        internal override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
        }

        internal override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
        }

        internal override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
        }

        internal override void OnFlashTimer(object sender, EventArgs e)
        {
            base.OnFlashTimer(sender, e);
        }

        /// <summary>
        /// Left empty on purpose: OnPaintMap fills the background itself, so the default erase
        /// would only add a second fill.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs args)
        {
        }

        /// <summary>
        /// Nothing is returned here; the rows arrive later through DBTableData under the query id
        /// "DCAVLoad", which OnDBTableData matches. The filter keeps cards numbered below 256 with
        /// site code 0 and card format 26, and leaves out last names equal to 'Unassigned'.
        /// </summary>
        public void RefreshTagGrid()
        {
            Session.DBSQLQuery(Session.Project.MainDatabase.ID, "DCAVLoad",
              "SELECT token_id, card_number, name_first, name_last, room, photo " +
              "FROM \"extra\".\"SingleCard\" WHERE card_number < 256 AND site_code = 0 " +
              "AND card_format = 26 AND name_last <> 'Unassigned'",
              null, null, 0u, uint.MaxValue);
        }

        private void OnPaintMap(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until the session has a live screen.
            if (Session.LiveScreen != null)
            {
                // The brush and path are disposed right after the fill. The filled rectangle uses
                // this view's own Width and Height.
                SolidBrush brush =
                  new SolidBrush(ISDraw.GetColor(Session.LiveScreen.BackgroundColor));
                GraphicsPath path = new GraphicsPath(FillMode.Alternate);
                path.AddRectangle(new Rectangle(0, 0, Width, Height));
                e.Graphics.FillPath(brush, path);
                brush.Dispose();
                path.Dispose();
                // The screen is locked first and the custom-control map second. Any code that
                // holds both locks must take them in the same order, or the two can deadlock.
                lock (Session.LiveScreen)
                {
                    lock (CustomControls)
                    {
                        foreach (ISScreenObject screenObject in Session.LiveScreen)
                            Draw.Draw(screenObject, e.Graphics, MapPanel,
                              CustomControls, new Point(0, 0), -1, null);
                        // update the cameras
                        foreach (KeyValuePair<ISScreenObject, CustomControl> customObject
                          in CustomControls)
                            if (customObject.Value is VideoDisplay &&
                              !((VideoDisplay)customObject.Value).IsCameraSet)
                                ((VideoDisplay)customObject.Value).SetCamera(null);
                    }
                }
            }
        }

        /// <summary>
        /// The designer attaches this to the SizeChanged events of the view, the alarm panel and
        /// the alarm queue. The photo side is the height left over after the alarm panel, grid,
        /// label and button panel plus 20 px, capped at 385. Example: Height 900, alarm 150, grid
        /// 250, label 23, buttons 75 gives 900-150-250-23-75-20 = 382. With Height 1200 the result
        /// would be 682, so the cap gives 385.
        /// </summary>
        private void OnSizeChanged(object sender, System.EventArgs e)
        {
            int size = Math.Min(Height - alarmPanel.Height - tagGrid.Height -
                                tagHolderNameLabel.Height - buttonPanel.Height - 20, 385);
            tagHolderPictureBox.Size = new Size(size, size);
            Padding margin = tagHolderPictureBox.Margin;
            // Only the left margin changes, which centres the box. For a 400-wide details panel
            // and side 382: (400-382-8)/2 = 5.
            tagHolderPictureBox.Margin = new Padding(
                (tagDetailsPanel.Width - size - 8) / 2, margin.Top, margin.Right,
                margin.Bottom);
            // The alarm queue always fills the client area of its panel.
            AlarmQueue.Size = alarmPanel.ClientSize;
        }

        /// <summary>
        /// The DBTableData event is shared by all queries, so only the "DCAVLoad" result is
        /// handled. BeginInvoke queues OnRefresh on the UI thread without blocking the caller.
        /// </summary>
        public void OnDBTableData(object sender, DBTableArgs args)
        {
            if (args.QueryID == "DCAVLoad")
            {
                BeginInvoke(new OnRefreshDelegate(OnRefresh), args.QueryID, args.Table,
                  args.Columns, args.Rows);
            }
        }

        /// <summary>
        /// Changes to these three tables are forwarded to the UI thread; RowAdded then acts on
        /// SingleCard only. The update and delete handlers below follow the same pattern.
        /// </summary>
        public void OnDBRowAdded(object sender, DBRowArgs args)
        {
            switch (args.Table)
            {
                case "AllPersonnel":
                case "CardToken":
                case "SingleCard":
                    BeginInvoke(new RowAddedDelegate(RowAdded), args.Table, args.Columns,
                      args.Values);
                    break;
            }
        }

        public void OnDBRowUpdated(object sender, DBRowArgs args)
        {
            switch (args.Table)
            {
                case "CardToken":
                case "AllPersonnel":
                case "SingleCard":
                    BeginInvoke(new RowUpdatedDelegate(RowUpdated), args.Table,
                      args.Columns, args.Values);
                    break;
            }
        }

        public void OnDBRowDeleted(object sender, DBRowArgs args)
        {
            switch (args.Table)
            {
                case "AllPersonnel":
                case "CardToken":
                case "SingleCard":
                    BeginInvoke(new RowDeletedDelegate(RowDeleted), args.Table,
                      args.Columns, args.Values);
                    break;
            }
        }

        /// <summary>
        /// Reads one row's fields by column name. A column that is absent leaves its default:
        /// Guid.Empty, 0, empty strings or a null photo.
        /// </summary>
        public void GetTagData(List<ColumnInfo> columns, List<object> row, out Guid tagID,
          out ulong tagNumber, out string lastName, out string firstName,
          out string room, out byte[] photo)
        {
          tagID = Guid.Empty;
          tagNumber = 0;
          lastName = string.Empty;
          firstName = string.Empty;
          room = string.Empty;
          photo = null;
          for (int x = 0; x < columns.Count; x++)
            switch (columns[x].Name)
            {
              case "token_id":
                tagID = row[x] is Guid ? (Guid)row[x] : Guid.Empty;
                break;
              case "card_number":
                // The value must be a boxed long. It is unboxed and then converted, so a boxed 42L
                // becomes 42UL; any other boxed type throws InvalidCastException.
                tagNumber = (ulong)(long)row[x];
                break;
              case "name_last":
                // 'as string' gives null for a value that is not a string, such as a database
                // null.
                lastName = row[x] as string;
                break;
              case "name_first":
                firstName = row[x] as string;
                break;
              case "room":
                room = row[x] as string;
                break;
              case "photo":
                photo = (byte[])row[x];
                break;
            }
        }

        public void AddTagGridRow(Guid tokenID, ulong tagNumber, string firstName,
          string lastName, string room, byte[] photo)
        {
            // Cloning the row template keeps the grid's row settings. Row.Tag carries the token id
            // that RowDeleted compares against.
            DataGridViewRow row = (DataGridViewRow)tagGrid.RowTemplate.Clone();
            row.Tag = tokenID;
            // Only three values are passed, so the fourth cell, which is the hidden photo column,
            // gets no value. Its photo bytes are stored in Tag instead.
            row.CreateCells(tagGrid, "Tag", "Name", "Room");
            // The tag number is stored as a boxed ulong, which OnAlarmQueueSelectionChanged
            // unboxes with (ulong) when it matches an alarm.
            row.Cells[0].Value = tagNumber;
            row.Cells[1].Value = lastName + ", " + firstName;
            row.Cells[2].Value = room;
            row.Cells[3].Tag = photo;
            tagGrid.Rows.Add(row);
        }

        /// <summary>
        /// Rebuilds the whole grid: it clears the rows, then adds one row per result row. The
        /// column decoding matches GetTagData, except that the tag number defaults to
        /// ulong.MaxValue when card_number is missing.
        /// </summary>
        public void OnRefresh(string queryID, string table, List<ColumnInfo> columns,
          List<List<object>> rows)
        {
            tagGrid.Rows.Clear();
            foreach (List<object> row in rows)
            {
                Guid tokenID = Guid.Empty;
                string lastName = string.Empty;
                string firstName = string.Empty;
                ulong tagNumber = ulong.MaxValue;
                string room = string.Empty;
                byte[] photo = null;
                for (int x = 0; x < columns.Count; x++)
                    switch (columns[x].Name)
                    {
                        case "token_id":
                            tokenID = row[x] is Guid ? (Guid)row[x] : Guid.Empty;
                            break;
                        case "name_last":
                            lastName = row[x] as string;
                            break;
                        case "name_first":
                            firstName = row[x] as string;
                            break;
                        case "card_number":
                            tagNumber = (ulong)(long)row[x];
                            break;
                        case "room":
                            room = row[x] as string;
                            break;
                        case "photo":
                            photo = (byte[])row[x];
                            break;
                    }
                AddTagGridRow(tokenID, tagNumber, firstName, lastName, room, photo);
            }
        }

        /// <summary>
        /// A linear scan by name; an empty list returns false.
        /// </summary>
        public bool HasColumn(List<ColumnInfo> columns, string columnName)
        {
            foreach (ColumnInfo columnInfo in columns)
                if (columnInfo.Name == columnName)
                    return true;
            return false;
        }

        /// <summary>
        /// A new SingleCard row re-runs the whole query instead of inserting one row, so the
        /// query's WHERE filter decides whether it appears. The change set must carry token_id,
        /// card_number and name_last.
        /// </summary>
        public void RowAdded(string table, List<ColumnInfo> columns, List<object> row)
        {
            if (table == "SingleCard" &&
                HasColumn(columns, "token_id") &&
                HasColumn(columns, "card_number") &&
                HasColumn(columns, "name_last"))
            {
                RefreshTagGrid();
            }
        }

        /// <summary>
        /// An update also re-runs the query, but only when token_id and name_last are among the
        /// changed columns.
        /// </summary>
        public void RowUpdated(string table, List<ColumnInfo> columns, List<object> row)
        {
            if (table == "SingleCard" &&
                HasColumn(columns, "token_id") &&
                HasColumn(columns, "name_last"))
            {
                RefreshTagGrid();
            }
        }

        /// <summary>
        /// A delete is applied directly: the first grid row whose Tag matches the deleted row's
        /// token_id is removed. Both values are unboxed as Guid.
        /// </summary>
        public void RowDeleted(string table, List<ColumnInfo> columns, List<object> row)
        {
            if (table == "SingleCard" &&
                HasColumn(columns, "token_id"))
            {
                for (int x = 0; x < columns.Count; x++)
                    if (columns[x].Name == "token_id")
                        for (int y = 0; y < tagGrid.Rows.Count; y++)
                            if ((Guid)tagGrid.Rows[y].Tag == (Guid)row[x])
                            {
                                tagGrid.Rows.RemoveAt(y);
                                break;
                            }
            }
        }

        /// <summary>
        /// Any change to the alarm collection goes through OnAlarmChange with placeholder
        /// arguments. AlarmChange ignores the alarm it receives and reloads the whole
        /// Session.AlarmList.
        /// </summary>
        public void OnAlarmListChanged(object sender,
          NotifyCollectionChangedEventArgs e)
        {
            OnAlarmChange(sender, new AlarmArgs(0u, new AlarmData(), false));
        }

        internal void AlarmChange(AlarmData alarm)
        {
          AlarmQueue.AlarmChange(Session.AlarmList);
        }

        public void OnAlarmChange(object sender, AlarmArgs args)
        {
            // This is marshalled to the UI thread because AlarmChange updates the queue control.
            BeginInvoke(new AlarmChangeDelegate(AlarmChange), args.Alarm);
        }

        internal void AlarmStatus(uint alarmID, bool ack, bool clear)
        {
            AlarmQueue.AlarmStatus(alarmID, ack, clear);
        }

        public void OnAlarmStatus(object sender, AlarmStatusArgs args)
        {
            // The ack and clear flags are passed on unchanged to the queue on the UI thread.
            BeginInvoke(new AlarmStatusDelegate(AlarmStatus),
              args.AlarmID, args.Acked, args.Cleared);
        }

        public void OnRefreshAlarmQueue(object sender, RefreshArgs args)
        {
            // Does nothing until both Session and the queue exist.
            if (Session == null || AlarmQueue == null)
                return;
            // The queue's flags and alarm list are set before its refresh runs, so the refresh
            // sees the current values.
            AlarmQueue.AckRequiredAlarmInQueue = Session.Computer.AckRequiredAlarmInQueue;
            AlarmQueue.HigherPriorityAlarmInQueue =
              Session.Computer.HigherPriorityAlarmInQueue;
            AlarmQueue.AlarmList = Session.AlarmList;
            AlarmQueue.OnRefresh(sender, args);
        }

        /// <summary>
        /// Example: card text "Doe (C:17 x)" gives i=3, then j=9 at the space after the number.
        /// That yields Substring(7, 2) = "17", so tagNumber is 17 and the name is "Doe". Without "
        /// (C:" in the text, the name stays "Photo ID" and no photo is looked up.
        /// </summary>
        private void OnAlarmQueueSelectionChanged(object sender, EventArgs e)
        {
            if (AlarmQueue.AlarmQueue.SelectedRows.Count > 0)
            {
                string name = "Photo ID";
                Image image = null;
                AlarmData alarm = (AlarmData)
                  AlarmQueue.AlarmQueue.SelectedRows[0].DataBoundItem;
                if (alarm != null && !string.IsNullOrEmpty(alarm.Card))
                {
                    byte[] photo = null;
                    int i = alarm.Card.IndexOf(" (C:");
                    if (i != -1)
                    {
                        name = alarm.Card.Substring(0, i);
                        int j = alarm.Card.IndexOf(' ', i + 1);
                        ulong tagNumber = ulong.Parse(alarm.Card.Substring(i + 4, j - i - 4));
                        // Every grid row is checked, so when tag numbers repeat the photo from the
                        // last matching row wins.
                        foreach (DataGridViewRow row in tagGrid.Rows)
                            if ((ulong)row.Cells[0].Value == tagNumber)
                                photo = (byte[])row.Cells[3].Tag;
                    }
                    if (photo != null && photo.Length > 0)
                    {
                        using (MemoryStream stream = new MemoryStream(photo))
                        {
                            try
                            {
                                // Bytes that are not a readable image leave image null, and the
                                // picture box is cleared. The picture box gets a copy, which does
                                // not depend on the stream closed below.
                                using (Image streamed = System.Drawing.Image.FromStream(stream))
                                    image = new Bitmap(streamed);
                            }
                            catch (Exception ex)
                            {
                              Console.WriteLine(
                                "Invalid image for Brineno photo" + ex.ToString());
                            }
                        }
                    }
                }
                // The parsed name is shown even when no photo was found; in that case the picture
                // box is cleared.
                tagHolderNameLabel.Text = name;
                tagHolderPictureBox.Image = image;
            }
            else
            {
                tagHolderNameLabel.Text = "Photo ID";
                tagHolderPictureBox.Image = null;
            }
        }

        private void OnOpenArea(object sender, EventArgs e)
        {
        }

        private void OnCloseArea(object sender, EventArgs e)
        {
        }

        private void OnTagEdit(object sender, EventArgs e)
        {
            // Opens as a modal dialog owned by this view, and gets the session to work with.
            BrinenoTagEditForm form = new BrinenoTagEditForm(Session);
            form.ShowDialog(this);
        }

        private void OnReports(object sender, EventArgs e)
        {
            BrinenoReportsForm form = new BrinenoReportsForm();
            form.ShowDialog(this);
            // A chosen report is passed to the main form's reports view after the dialog closes.
            // The form is disposed afterwards, because a form shown with ShowDialog is not
            // disposed on close.
            if (form.SelectedReport != null)
                DesktopClientForm.MainForm.ReportsView.OnShowReport(form.SelectedReport);
            form.Dispose();
        }

        private void OnQuickTransfer(object sender, EventArgs e)
        {
        }

        private void OnAlarmNotes(object sender, EventArgs e)
        {
        }
    }
}
