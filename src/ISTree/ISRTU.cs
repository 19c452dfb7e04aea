using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// An RTU (a panel) in an area of the system layout. Its children are its points.
    /// </summary>
    [Serializable]
    public class ISRTU : ISObject
    {
        /// <summary>
        /// Kind of panel.
        /// </summary>
        public SpecialRTUType SpecialRTUType { get; set; }

        /// <summary>
        /// ID of the driver of the panel; 0 = none (an orphaned panel).
        /// </summary>
        public uint DriverID { get; set; }

        /// <summary>
        /// The driver of the panel, or null for an orphaned panel.
        /// </summary>
        public ISDriver Driver
        {
            get { return this.ResolveNode<ISDriver>(this.DriverID); }
            set { this.DriverID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// ID of the point that reports the panel's status; 0 = none.
        /// </summary>
        public uint PanelStatusPointID { get; set; }

        /// <summary>
        /// The point that reports the panel's status, or null.
        /// </summary>
        public ISIOPoint PanelStatusPoint
        {
            get { return this.ResolveNode<ISIOPoint>(this.PanelStatusPointID); }
            set { this.PanelStatusPointID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// True when the panel is online.
        /// </summary>
        public bool Online { get; set; }

        /// <summary>
        /// True when the panel is virtual (simulated, with no device behind it).
        /// </summary>
        public bool Virtual { get; set; }

        /// <summary>
        /// True when the panel reports a hardware fault.
        /// </summary>
        public bool HardwareFault { get; set; }

        /// <summary>
        /// True when the access entries must be downloaded to the panel.
        /// </summary>
        public bool DownloadAccessEntriesRequired { get; set; }

        /// <summary>
        /// True when the cards must be downloaded to the panel.
        /// </summary>
        public bool DownloadCardsRequired { get; set; }

        /// <summary>
        /// True when a complete download is required.
        /// </summary>
        public bool DownloadCompleteRequired { get; set; }

        /// <summary>
        /// True when the firmware must be downloaded to the panel.
        /// </summary>
        public bool DownloadFirmwareRequired { get; set; }

        /// <summary>
        /// True when the holidays must be downloaded to the panel.
        /// </summary>
        public bool DownloadHolidaysRequired { get; set; }

        /// <summary>
        /// True when the settings must be downloaded to the panel.
        /// </summary>
        public bool DownloadSettingsRequired { get; set; }

        /// <summary>
        /// True when the time zones must be downloaded to the panel.
        /// </summary>
        public bool DownloadTimeZonesRequired { get; set; }

        /// <summary>
        /// A panel's points can be reprogrammed.
        /// </summary>
        public override bool CanReprogram
        {
            get { return true; }
        }

        /// <summary>
        /// Dropped on a screen, a panel creates a screen object for each of its points.
        /// </summary>
        public override bool CanAutoCreateChildFor(ISObject dropTarget)
        {
            return dropTarget is ISScreen;
        }

        /// <summary>
        /// "Download All": sends the panel everything it needs.
        /// </summary>
        public override List<string> CustomActions()
        {
            return new List<string> { "Download All" };
        }
    }
}
