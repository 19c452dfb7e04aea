/*
 * A WinForms panel that hosts a two-by-two VideoView, whose list of available cameras is built
 * from every camera-type node under the project's system layout root. Session node events rebuild
 * that whole list whenever the affected node or any descendant is a camera. For a deletion, the ID
 * is noted in NodeDeleting and the rebuild waits for NodeDeleted. When a tile asks for alarms,
 * ProcessGetAlarms sends an SQL query through the session and blocks on a shared wait handle.
 * OnDBTableData recognises the reply by its query ID prefix, turns the rows into alarm windows,
 * stores them in VideoAlarms and signals the handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using CaldaVan.CommonUtil;
using CaldaVan.VideoCommon;
using CaldaVan.WinForms.VideoView;
using CaldaVan.ISMessaging;
using CaldaVan.ISTree;
using CaldaVan.ClientManager;
using CaldaVan.ProductImages;
using Microsoft.Reporting.WinForms;

namespace CaldaVan.DesktopClient
{
    public class ISVideoView: Panel, IClientView
    {
        #region Properties

        /// <summary>
        /// Static, so it is shared by every instance, and replaced on each request. Together with
        /// VideoAlarms it hands one query's result from OnDBTableData to the waiting
        /// ProcessGetAlarms.
        /// </summary>
        static System.Threading.EventWaitHandle GetAlarmsComplete;
        List<VideoAlarm> VideoAlarms;
        private IContainer components;

        public SessionInfo Session { get; set; }

        public ISLiveView LiveView { get; set; }

        public ISDesignView DesignView { get; set; }

        public EventHandler<LogMessageArgs> OutputDebugHandler { get; set; }

        public VideoView VideoView { get; set; }

        public new bool Visible
        {
            get { return base.Visible; }

            set { base.Visible = value; }
        }

        /// <summary>
        /// IDs reported by NodeDeleting whose subtree held a camera, so OnNodeDeleted
        /// knows to rebuild the camera list once the node is gone.
        /// </summary>
        public List<uint> DeletingNodes { get; set; }

        #endregion

        public ISVideoView()
        {
            InitializeComponent();
            // The VideoView is built in the constructor from the main form's logger, so
            // DesktopClientForm.MainForm must already exist when this panel is created.
            this.VideoView = new VideoView(DesktopClientForm.MainForm.Logger);
            this.VideoView.Dock = DockStyle.Fill;
            this.VideoView.SetLayout(VideoView.VideoLayouts.TwoByTwo);
            this.VideoView.SetAvailableCameraType(typeof(ISGenProtoCamera));
            this.VideoView.SetPresetType(typeof(ISGenProtoNode));
            this.VideoView.ProcessGetAlarms += new EventHandler<GetAlarmsArgs>(ProcessGetAlarms);
            this.VideoView.Exception += new EventHandler<ErrorArgs>(OnException);
            this.Controls.Add(this.VideoView);

            DeletingNodes = new List<uint>();

            this.SizeChanged += new EventHandler(OnSizeChanged);

            // Session stays null until Init attaches the view to a session and subscribes its
            // handlers.
            Session = null;
        }

        public void Init(SessionInfo session, ISLiveView liveView, ISDesignView designView, EventHandler<LogMessageArgs> outputDebugHandler)
        {
            this.Session = session;
            this.LiveView = liveView;
            this.DesignView = designView;
            this.Session.NodeAdded += new EventHandler<RefreshArgs>(OnNodeAdded);
            this.Session.NodeDeleting += new EventHandler<RefreshArgs>(OnNodeDeleting);
            this.Session.NodeDeleted += new EventHandler<RefreshArgs>(OnNodeDeleted);
            this.Session.NodeChanged += new EventHandler<RefreshArgs>(OnNodeChanged);
            this.Session.NodeMoved += new EventHandler<NodeMovedArgs>(OnNodeMoved);
            this.Session.DBTableData += new EventHandler<DBTableArgs>(OnDBTableData);
            // Builds the camera list once here. Later node handlers clear
            // VideoView.AvailableCameras and refill it with LoadCameras.
            List<object> cameras = new List<object>();
            this.LoadCameras(this.Session.Project.Root_SystemLayout, cameras);
            this.VideoView.AvailableCameras = cameras;
            this.OutputDebugHandler = outputDebugHandler;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            this.VideoView.ResizeControls();
        }

        private void ProcessGetAlarms(object sender, GetAlarmsArgs e)
        {
            VideoControl control = sender as VideoControl;
            int controlIndex = this.VideoView.Controls.IndexOf(control);
            ISObject camera = control.CameraInfo as ISObject;

            string sql = "SELECT id, \"time\", rtu_name, point_id, point_name, state, status FROM history.\"Activity\" WHERE event_type_id = 2"
                + " AND \"time\" >= '" + e.StartTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' AND \"time\" <= '" + e.EndTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

            // The query ID carries the tile index, the camera ID and the session ID. OnDBTableData
            // reads the camera back as the third colon-separated field: "VVGetAlarms:[2]:57:…"
            // splits into "VVGetAlarms", "[2]", "57", so index 2 gives 57.
            string queryID = "VVGetAlarms:[" + controlIndex + "]:" + camera.ID + ":" + this.Session.SessionID;
            // A new unsignalled manual-reset handle is made before the query is sent, so a reply
            // that arrives before WaitOne still leaves it set. WaitOne has no timeout, so this
            // call blocks until a VVGetAlarms reply is processed.
            GetAlarmsComplete = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);
            this.Session.DBSQLQuery(this.Session.Project.MainDatabase.ID, queryID, sql, null, null);
            GetAlarmsComplete.WaitOne();
            control.VideoAlarms = this.VideoAlarms;

            // The empty list has already been given to the tile before the message is shown.
            if (this.VideoAlarms.Count == 0)
            {
                MessageBox.Show("No alarms found.");
            }
        }

        private void OnException(object sender, ErrorArgs e)
        {
            string stackTrace = string.Empty;
            if (e.Exception != null)
                stackTrace = e.Exception.ToString();
            // Passes the VideoView error on as an ExceptionMessage with session ID, computer name,
            // the sender's text, and the full exception text or an empty string.
            this.Session.SendMessage(new ExceptionMessage(this.Session.SessionID, this.Session.Computer.Name, "DesktopClient", sender.ToString(), e.Text, stackTrace));
        }

        void OnDBTableData(Object sender, DBTableArgs e)
        {
            if (!string.IsNullOrEmpty(e.QueryID) && e.QueryID.StartsWith("VVGetAlarms"))
            {
                // TryParse leaves cameraID at 0 when the field is not a number.
                uint cameraID; uint.TryParse(e.QueryID.Split(':')[2], out cameraID);
                ISObject camera = this.Session.Project.FindNodeByID(cameraID);

                List<VideoAlarm> videoAlarms = new List<VideoAlarm>();

                for (int r = 0; r < e.Rows.Count; r++)
                {
                    VideoAlarmType type = VideoAlarmType.External;
                    string text = string.Empty;
                    DateTime startTime = new DateTime();
                    DateTime endTime = new DateTime();
                    string camName = string.Empty;
                    string pointName = string.Empty;
                    string status = string.Empty;
                    uint pointID = UInt32.MaxValue;

                    // Columns are matched by name, so their order does not matter. Any column not
                    // listed is ignored, and a missing one leaves its default, with pointID at
                    // UInt32.MaxValue.
                    for (int c = 0; c < e.Columns.Count; c++)
                    {
                        switch (e.Columns[c].Name)
                        {
                            case "time":
                                startTime = (DateTime)e.Rows[r][c];
                                endTime = (DateTime)e.Rows[r][c];
                                break;
                            case "rtu_name":
                                camName = (string)e.Rows[r][c];
                                break;
                            case "point_name":
                                pointName = (string)e.Rows[r][c];
                                break;
                            case "point_id":
                                // The value is unboxed as int and then converted, because unboxing
                                // a boxed int directly to uint throws InvalidCastException.
                                pointID = (uint)(int)e.Rows[r][c];
                                break;
                            case "status":
                                status = (string)e.Rows[r][c];
                                break;
                        }
                    }

                    ISIOPoint point = this.Session.Project.FindNode<ISIOPoint>(pointID);

                    // Only rows whose point exists and whose CameraOrSystemMonitor is the very
                    // object that asked, compared by reference, become alarms.
                    if (point != null && point.CameraOrSystemMonitor == camera)
                    {
                        text = pointName + " (" + status + ")";
                        // Example: an event at 10:00:30 with PreAlarmDuration 10 and
                        // PostAlarmDuration 20 gives a window 10:00:20 to 10:00:50, because the
                        // end is measured from the event time.
                        startTime -= new TimeSpan(0, 0, (int)point.PreAlarmDuration);
                        endTime += new TimeSpan(0, 0, (int)point.PostAlarmDuration);

                        // Every alarm built here has the type External.
                        VideoAlarm alarm = new VideoAlarm(type, text, startTime, endTime);
                        videoAlarms.Add(alarm);
                    }
                }
                
                // The list is stored before Set so that the waiting thread reads the finished
                // result.
                this.VideoAlarms = videoAlarms;
                GetAlarmsComplete.Set();
            }
        }

        private void LoadCameras(ISObject node, List<object> cameras)
        {
            // Depth-first: the node itself is added before its children, so cameras appear in tree
            // order. Any node that is, or derives from, ISGenProtoCamera counts.
            if (node is ISGenProtoCamera || node.GetType().IsSubclassOf(typeof(ISGenProtoCamera)))
                cameras.Add(node);
            foreach (ISObject child in node.Children)
                LoadCameras(child, cameras);
        }

        public bool ViewChangeAllowed()
        {
            return true;
        }

        public void OnLogoff()
        {
            this.VideoView.DisconnectAll();
            this.VideoView.ClearVideoControls();
        }

        /// <summary>
        /// True when obj or any descendant is a camera type. A null object, such as an ID that did
        /// not resolve, gives false.
        /// </summary>
        public bool CamerasChanged(ISObject obj)
        {
            if (obj == null)
                return false;
            if (obj is ISGenProtoCamera || obj.GetType().IsSubclassOf(typeof(ISGenProtoCamera)))
                return true;
            foreach (ISObject child in obj.Children)
                if (CamerasChanged(child))
                    return true;
            return false;
        }

        public void OnNodeAdded(Object sender, RefreshArgs args)
        {
            // The whole list is rebuilt from the system layout root rather than patched.
            if (CamerasChanged(this.Session.Project.FindNodeByID(args.ObjectID)))
            {
                this.VideoView.AvailableCameras.Clear();
                LoadCameras(this.Session.Project.Root_SystemLayout, this.VideoView.AvailableCameras);
            }
        }
        public void OnNodeChanged(Object sender, RefreshArgs args)
        {
            if (CamerasChanged(this.Session.Project.FindNodeByID(args.ObjectID)))
            {
                this.VideoView.AvailableCameras.Clear();
                LoadCameras(this.Session.Project.Root_SystemLayout, this.VideoView.AvailableCameras);
            }
        }

        public void OnNodeMoved(Object sender, NodeMovedArgs args)
        {
            // For a move, the subtree tested is the node named by TargetID.
            if (CamerasChanged(this.Session.Project.FindNodeByID(args.TargetID)))
            {
                this.VideoView.AvailableCameras.Clear();
                LoadCameras(this.Session.Project.Root_SystemLayout, this.VideoView.AvailableCameras);
            }
        }

        public void OnNodeDeleting(Object sender, RefreshArgs args)
        {
            // The subtree is tested while the node can still be found. The rebuild is deferred to
            // OnNodeDeleted so that the new list no longer contains the removed cameras.
            if (CamerasChanged(this.Session.Project.FindNodeByID(args.ObjectID)))
            {
                this.DeletingNodes.Add(args.ObjectID);
            }
        }

        public void OnNodeDeleted(Object sender, RefreshArgs args)
        {
            if (this.DeletingNodes.Contains(args.ObjectID))
            {
                this.DeletingNodes.Remove(args.ObjectID);
                this.VideoView.AvailableCameras.Clear();
                LoadCameras(this.Session.Project.Root_SystemLayout, this.VideoView.AvailableCameras);
            }
        }

        public void OnLeaveView()
        {
            // Every tile is disconnected when leaving. On entering, each tile's CameraInfo is
            // assigned its own value, which runs the property setter again for the same camera.
            foreach (VideoControl control in this.VideoView.Controls)
                control.Disconnect();
        }

        public void OnEnterView()
        {
            foreach (VideoControl control in this.VideoView.Controls)
                control.CameraInfo = control.CameraInfo;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up only the component container and fill docking. The VideoView is added afterwards
        /// by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResumeLayout(false);
        }
    }
}
