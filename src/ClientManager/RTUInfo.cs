using System;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// A panel type that a driver can add: its class, vendor and device name
    /// </summary>
    [Serializable]
    public class RTUInfo
    {
        /// <summary>
        /// Creates a panel type
        /// </summary>
        public RTUInfo(string className, string vendor, string deviceName)
        {
            this.ClassName = className;
            this.Vendor = vendor;
            this.DeviceName = deviceName;
        }

        /// <summary>
        /// Class name of the panel node
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Maker of the panel
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// Model name of the panel
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Returns the text shown in lists: vendor and device name
        /// </summary>
        public override string ToString()
        {
            return this.Vendor + " " + this.DeviceName;
        }
    }
}
