using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.CommonUtil;
using CaldaVan.VideoCommon;

namespace CaldaVan.WinForms.VideoView
{
    /// <summary>
    /// A grid of video tiles (VideoControl), laid out by VideoLayouts; its Controls hold the tiles
    /// only.
    /// </summary>
    public class VideoView : UserControl
    {
        /// <summary>
        /// Space in pixels between tiles.
        /// </summary>
        private const int TileGap = 2;

        /// <summary>
        /// The grid of tiles.
        /// </summary>
        public enum VideoLayouts
        {
            /// <summary>One tile.</summary>
            Single = 0,

            /// <summary>Two tiles side by side.</summary>
            OneByTwo = 1,

            /// <summary>Two rows of two tiles.</summary>
            TwoByTwo = 2,

            /// <summary>Three rows of three tiles.</summary>
            ThreeByThree = 3,

            /// <summary>Four rows of four tiles.</summary>
            FourByFour = 4
        }

        /// <summary>
        /// Creates the view with one tile.
        /// </summary>
        public VideoView(LoggerBase logger)
        {
            this.Logger = logger;
            this.BackColor = Color.DimGray;
            this.AvailableCameras = new List<object>();
            this.SetLayout(VideoLayouts.Single);
        }

        /// <summary>
        /// Raised by a tile (the sender) to get the alarms of its camera within a time span.
        /// </summary>
        public event EventHandler<GetAlarmsArgs> ProcessGetAlarms;

        /// <summary>
        /// Raised when a tile meets an error.
        /// </summary>
        public event EventHandler<ErrorArgs> Exception;

        /// <summary>
        /// The cameras (camera nodes) that the user may put on a tile.
        /// </summary>
        public List<object> AvailableCameras { get; set; }

        /// <summary>
        /// Receives the view's log lines.
        /// </summary>
        private LoggerBase Logger { get; set; }

        /// <summary>
        /// The current grid of tiles.
        /// </summary>
        private VideoLayouts CurrentLayout { get; set; }

        /// <summary>
        /// The type of the camera nodes.
        /// </summary>
        private Type CameraType { get; set; }

        /// <summary>
        /// The type of the camera preset nodes.
        /// </summary>
        private Type PresetType { get; set; }

        /// <summary>
        /// Sets the grid of tiles, adding tiles or removing (and disconnecting) the last ones.
        /// </summary>
        public void SetLayout(VideoLayouts layout)
        {
            this.CurrentLayout = layout;
            int rows;
            int columns;
            VideoView.GetGrid(layout, out rows, out columns);
            int count = rows * columns;

            this.SuspendLayout();
            while (this.Controls.Count > count)
            {
                VideoControl last = (VideoControl)this.Controls[this.Controls.Count - 1];
                last.Disconnect();
                this.Controls.Remove(last);
                last.Dispose();
            }
            while (this.Controls.Count < count)
            {
                VideoControl control = new VideoControl();
                control.AlarmsRequested += new EventHandler<GetAlarmsArgs>(this.OnAlarmsRequested);
                control.ErrorOccurred += new EventHandler<ErrorArgs>(this.OnControlError);
                this.Controls.Add(control);
            }

            this.ResizeControls();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets the type of the camera nodes.
        /// </summary>
        public void SetAvailableCameraType(Type type)
        {
            this.CameraType = type;
        }

        /// <summary>
        /// Sets the type of the camera preset nodes.
        /// </summary>
        public void SetPresetType(Type type)
        {
            this.PresetType = type;
        }

        /// <summary>
        /// Lays the tiles out in the grid of the current layout, filling the view.
        /// </summary>
        public void ResizeControls()
        {
            int rows;
            int columns;
            VideoView.GetGrid(this.CurrentLayout, out rows, out columns);
            Size client = this.ClientSize;
            int width = Math.Max(1, (client.Width - (columns + 1) * TileGap) / columns);
            int height = Math.Max(1, (client.Height - (rows + 1) * TileGap) / rows);
            for (int i = 0; i < this.Controls.Count; i++)
            {
                int row = i / columns;
                int column = i % columns;
                this.Controls[i].SetBounds(TileGap + column * (width + TileGap), TileGap + row * (height + TileGap), width, height);
            }
        }

        /// <summary>
        /// Disconnects every tile; the cameras stay set.
        /// </summary>
        public void DisconnectAll()
        {
            foreach (VideoControl control in this.Controls)
                control.Disconnect();
        }

        /// <summary>
        /// Takes the camera and the alarms off every tile.
        /// </summary>
        public void ClearVideoControls()
        {
            foreach (VideoControl control in this.Controls)
            {
                control.CameraInfo = null;
                control.VideoAlarms = new List<VideoAlarm>();
            }
        }

        /// <summary>
        /// Keeps the tiles filling the view.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.ResizeControls();
        }

        /// <summary>
        /// Passes a tile's alarm request on, with the tile as the sender.
        /// </summary>
        private void OnAlarmsRequested(object sender, GetAlarmsArgs e)
        {
            EventHandler<GetAlarmsArgs> handler = this.ProcessGetAlarms;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Logs a tile's error and passes it on, with the tile as the sender.
        /// </summary>
        private void OnControlError(object sender, ErrorArgs e)
        {
            if (this.Logger != null)
                this.Logger.Write("Video error, " + sender + ": " + e.Text);
            EventHandler<ErrorArgs> handler = this.Exception;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// The rows and columns of a layout.
        /// </summary>
        private static void GetGrid(VideoLayouts layout, out int rows, out int columns)
        {
            switch (layout)
            {
                case VideoLayouts.OneByTwo:
                    rows = 1;
                    columns = 2;
                    break;
                case VideoLayouts.TwoByTwo:
                    rows = 2;
                    columns = 2;
                    break;
                case VideoLayouts.ThreeByThree:
                    rows = 3;
                    columns = 3;
                    break;
                case VideoLayouts.FourByFour:
                    rows = 4;
                    columns = 4;
                    break;
                default:
                    rows = 1;
                    columns = 1;
                    break;
            }
        }
    }
}
