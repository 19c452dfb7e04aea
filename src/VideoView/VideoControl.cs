using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.Camera;
using CaldaVan.CommonUtil;
using CaldaVan.ISTree;
using CaldaVan.VideoCommon;

namespace CaldaVan.WinForms.VideoView
{
    /// <summary>
    /// One tile of the video grid: shows the video of the camera set in CameraInfo. Inside a
    /// VideoView it offers the view's cameras, asks for the camera's alarms and lists them.
    /// </summary>
    public class VideoControl : UserControl
    {
        /// <summary>
        /// Milliseconds between frames.
        /// </summary>
        private const int FrameInterval = 200;

        /// <summary>
        /// The camera shown, or null.
        /// </summary>
        private object cameraInfo;

        /// <summary>
        /// The alarms listed.
        /// </summary>
        private List<VideoAlarm> videoAlarms;

        /// <summary>
        /// The camera's video stream while connected.
        /// </summary>
        private CameraStream stream;

        /// <summary>
        /// Reads the frames while connected.
        /// </summary>
        private Timer frameTimer;

        /// <summary>
        /// The strip with the camera list and the Alarms button, shown inside a VideoView.
        /// </summary>
        private Panel toolPanel;

        /// <summary>
        /// The cameras to choose from.
        /// </summary>
        private ComboBox cameraBox;

        /// <summary>
        /// Asks for the camera's alarms of the last day.
        /// </summary>
        private Button alarmsButton;

        /// <summary>
        /// Shows the frames.
        /// </summary>
        private PictureBox picture;

        /// <summary>
        /// Lists the alarms.
        /// </summary>
        private ListBox alarmList;

        /// <summary>
        /// Creates an empty tile with no camera.
        /// </summary>
        public VideoControl()
        {
            this.InitializeComponent();
            this.VideoAlarms = new List<VideoAlarm>();
        }

        /// <summary>
        /// Raised to get the alarms of the camera within a time span (the VideoView passes it on).
        /// </summary>
        internal event EventHandler<GetAlarmsArgs> AlarmsRequested;

        /// <summary>
        /// Raised when the video fails (the VideoView passes it on).
        /// </summary>
        internal event EventHandler<ErrorArgs> ErrorOccurred;

        /// <summary>
        /// The camera shown (a camera node); setting it disconnects the old camera and connects the
        /// new one, so setting the same value reconnects.
        /// </summary>
        public object CameraInfo
        {
            get
            {
                return this.cameraInfo;
            }

            set
            {
                this.Disconnect();
                this.cameraInfo = value;
                this.FillCameraBox();
                this.alarmsButton.Enabled = value != null;
                if (value != null)
                    this.Connect();
                this.picture.Invalidate();
            }
        }

        /// <summary>
        /// The alarms of the camera for the span last asked for; setting it lists them.
        /// </summary>
        public List<VideoAlarm> VideoAlarms
        {
            get
            {
                return this.videoAlarms;
            }

            set
            {
                this.videoAlarms = value ?? new List<VideoAlarm>();
                this.alarmList.BeginUpdate();
                this.alarmList.Items.Clear();
                foreach (VideoAlarm alarm in this.videoAlarms)
                    this.alarmList.Items.Add(alarm.StartTime.ToString("yyyy-MM-dd HH:mm:ss") + " - " + alarm.EndTime.ToString("HH:mm:ss") + "  " + alarm.Text);
                this.alarmList.EndUpdate();
                this.alarmList.Visible = this.videoAlarms.Count > 0;
            }
        }

        /// <summary>
        /// Whether the camera's video is being received.
        /// </summary>
        public bool Connected { get; private set; }

        /// <summary>
        /// The frame shown last, or null.
        /// </summary>
        public Image CurrentFrame
        {
            get { return this.picture.Image; }
        }

        /// <summary>
        /// Stops receiving the camera's video; the camera stays set.
        /// </summary>
        public void Disconnect()
        {
            this.Connected = false;
            this.frameTimer.Stop();
            if (this.stream != null)
            {
                this.stream.Dispose();
                this.stream = null;
            }

            this.SetFrame(null);
        }

        /// <summary>
        /// Asks for the alarms of the camera between two times; the answer comes in VideoAlarms.
        /// Without a camera nothing is asked.
        /// </summary>
        public void RequestAlarms(DateTime startTime, DateTime endTime)
        {
            EventHandler<GetAlarmsArgs> handler = this.AlarmsRequested;
            if (this.cameraInfo == null || handler == null)
                return;
            try
            {
                handler(this, new GetAlarmsArgs(startTime, endTime));
            }
            catch (Exception e)
            {
                this.OnError(new ErrorArgs("Getting the alarms of " + this.cameraInfo + " failed: " + e.Message, e));
            }
        }

        /// <summary>
        /// Names the tile and its camera.
        /// </summary>
        public override string ToString()
        {
            return "VideoControl (" + (this.cameraInfo == null ? "no camera" : this.cameraInfo.ToString()) + ")";
        }

        /// <summary>
        /// Starts receiving the camera's video; a camera whose node is offline gives an error.
        /// </summary>
        private void Connect()
        {
            ISRTU rtu = this.cameraInfo as ISRTU;
            if (rtu != null && !rtu.Online)
            {
                this.OnError(new ErrorArgs("Camera " + this.cameraInfo + " is offline.", null));
                return;
            }

            try
            {
                this.stream = new CameraStream(this.cameraInfo.ToString());
                this.Connected = true;
                this.SetFrame(this.stream.NextFrame());
                this.frameTimer.Start();
            }
            catch (Exception e)
            {
                this.Disconnect();
                this.OnError(new ErrorArgs("Connecting to camera " + this.cameraInfo + " failed: " + e.Message, e));
            }
        }

        /// <summary>
        /// Shows the next frame; the video is lost when the camera's node goes offline.
        /// </summary>
        private void OnFrameTimer(object sender, EventArgs e)
        {
            if (!this.Connected || !this.Visible)
                return;
            ISRTU rtu = this.cameraInfo as ISRTU;
            if (rtu != null && !rtu.Online)
            {
                this.Disconnect();
                this.OnError(new ErrorArgs("Video lost: camera " + this.cameraInfo + " went offline.", null));
                return;
            }

            try
            {
                this.SetFrame(this.stream.NextFrame());
            }
            catch (Exception ex)
            {
                this.Disconnect();
                this.OnError(new ErrorArgs("Video lost: camera " + this.cameraInfo + ": " + ex.Message, ex));
            }
        }

        /// <summary>
        /// Shows a frame (null: none) and disposes the one it replaces.
        /// </summary>
        private void SetFrame(Image frame)
        {
            Image old = this.picture.Image;
            this.picture.Image = frame;
            if (old != null)
                old.Dispose();
        }

        /// <summary>
        /// Raises ErrorOccurred.
        /// </summary>
        private void OnError(ErrorArgs args)
        {
            this.picture.Invalidate();
            EventHandler<ErrorArgs> handler = this.ErrorOccurred;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Lists the cameras of the VideoView (the list may have changed since) with the current
        /// one selected.
        /// </summary>
        private void FillCameraBox()
        {
            VideoView view = this.Parent as VideoView;
            this.cameraBox.BeginUpdate();
            this.cameraBox.Items.Clear();
            if (view != null && view.AvailableCameras != null)
            {
                foreach (object camera in view.AvailableCameras)
                    this.cameraBox.Items.Add(camera);
            }

            if (this.cameraInfo != null && !this.cameraBox.Items.Contains(this.cameraInfo))
                this.cameraBox.Items.Add(this.cameraInfo);
            this.cameraBox.SelectedItem = this.cameraInfo;
            this.cameraBox.EndUpdate();
        }

        /// <summary>
        /// The chosen camera is shown.
        /// </summary>
        private void OnCameraChosen(object sender, EventArgs e)
        {
            if (this.cameraBox.SelectedItem != null && (this.cameraBox.SelectedItem != this.cameraInfo || !this.Connected))
                this.CameraInfo = this.cameraBox.SelectedItem;
        }

        /// <summary>
        /// Asks for the alarms of the last day.
        /// </summary>
        private void OnAlarmsClick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            this.RequestAlarms(now.AddDays(-1), now);
        }

        /// <summary>
        /// Without a frame, shows the camera's name and why there is no video.
        /// </summary>
        private void OnPicturePaint(object sender, PaintEventArgs e)
        {
            if (this.picture.Image != null)
                return;
            string text = this.cameraInfo == null ? "No camera" : this.cameraInfo + Environment.NewLine + "No video";
            TextRenderer.DrawText(e.Graphics, text, this.Font, this.picture.ClientRectangle, this.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// The camera list and Alarms button show only inside a VideoView.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            this.toolPanel.Visible = this.Parent is VideoView;
            this.FillCameraBox();
        }

        /// <summary>
        /// Stops the video.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Disconnect();
                this.frameTimer.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.frameTimer = new Timer();
            this.toolPanel = new Panel();
            this.cameraBox = new ComboBox();
            this.alarmsButton = new Button();
            this.picture = new PictureBox();
            this.alarmList = new ListBox();
            this.SuspendLayout();

            this.frameTimer.Interval = FrameInterval;
            this.frameTimer.Tick += new EventHandler(this.OnFrameTimer);

            this.cameraBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cameraBox.Dock = DockStyle.Fill;
            this.cameraBox.DropDown += new EventHandler(this.OnCameraBoxDropDown);
            this.cameraBox.SelectionChangeCommitted += new EventHandler(this.OnCameraChosen);

            this.alarmsButton.Text = "Alarms";
            this.alarmsButton.Dock = DockStyle.Right;
            this.alarmsButton.Width = 64;
            this.alarmsButton.Enabled = false;
            this.alarmsButton.Click += new EventHandler(this.OnAlarmsClick);

            this.toolPanel.Dock = DockStyle.Top;
            this.toolPanel.Height = 24;
            this.toolPanel.Visible = false;
            this.toolPanel.Controls.Add(this.cameraBox);
            this.toolPanel.Controls.Add(this.alarmsButton);

            this.picture.Dock = DockStyle.Fill;
            this.picture.SizeMode = PictureBoxSizeMode.Zoom;
            this.picture.BackColor = Color.Black;
            this.picture.Paint += new PaintEventHandler(this.OnPicturePaint);

            this.alarmList.Dock = DockStyle.Bottom;
            this.alarmList.Height = 64;
            this.alarmList.Visible = false;

            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
            this.Controls.Add(this.picture);
            this.Controls.Add(this.alarmList);
            this.Controls.Add(this.toolPanel);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Refills the camera list as it drops down.
        /// </summary>
        private void OnCameraBoxDropDown(object sender, EventArgs e)
        {
            this.FillCameraBox();
        }
    }
}
