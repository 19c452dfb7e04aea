using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An input or output point of an RTU.
    /// </summary>
    [Serializable]
    public class ISIOPoint : ISObject
    {
        /// <summary>
        /// Instructions shown to the operator with the point's alarms.
        /// </summary>
        public string OperatorInstructions { get; set; }

        /// <summary>
        /// Text shown in the activity queue when the point goes high.
        /// </summary>
        public string HighQueueLabel { get; set; }

        /// <summary>
        /// Text shown in the activity queue when the point goes low.
        /// </summary>
        public string LowQueueLabel { get; set; }

        /// <summary>
        /// ID of the camera or system monitor linked to the point; 0 = none.
        /// </summary>
        public uint CameraOrSystemMonitorID { get; set; }

        /// <summary>
        /// The camera or system monitor linked to the point, or null.
        /// </summary>
        public ISObject CameraOrSystemMonitor
        {
            get { return this.ResolveNode<ISObject>(this.CameraOrSystemMonitorID); }
            set { this.CameraOrSystemMonitorID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// Seconds of video kept before an alarm of the point.
        /// </summary>
        public uint PreAlarmDuration { get; set; }

        /// <summary>
        /// Seconds of video kept after an alarm of the point.
        /// </summary>
        public uint PostAlarmDuration { get; set; }

        /// <summary>
        /// A point can be reprogrammed.
        /// </summary>
        public override bool CanReprogram
        {
            get { return true; }
        }

        /// <summary>
        /// Dropped on a screen, a point creates a screen object for itself.
        /// </summary>
        public override bool CanAutoCreateChildFor(ISObject dropTarget)
        {
            return dropTarget is ISScreen;
        }

        /// <summary>
        /// The point itself and its queue labels, then (when asked) what is under it.
        /// </summary>
        public override void GetReprogramData(List<ISObject> points, List<string> textLabels, bool includeChildren)
        {
            points.Add(this);
            foreach (string label in new[] { this.HighQueueLabel, this.LowQueueLabel })
            {
                if (!string.IsNullOrEmpty(label))
                {
                    textLabels.Add(label);
                }
            }

            base.GetReprogramData(points, textLabels, includeChildren);
        }
    }
}
