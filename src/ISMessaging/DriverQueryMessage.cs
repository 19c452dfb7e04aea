using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Asks whether a driver is online and on which computer; the reply fills in the answer.
    /// </summary>
    [Serializable]
    public class DriverQueryMessage : MessageBase
    {
        /// <summary>
        /// Creates an empty driver query.
        /// </summary>
        public DriverQueryMessage()
            : base(eMessageType.mtDriverQuery)
        {
        }

        /// <summary>
        /// Creates a query for the given driver.
        /// </summary>
        public DriverQueryMessage(uint driverID)
            : this()
        {
            this.DriverID = driverID;
        }

        /// <summary>
        /// The ID of the driver node.
        /// </summary>
        public uint DriverID { get; set; }

        /// <summary>
        /// True when the driver is running (reply).
        /// </summary>
        public bool Online { get; set; }

        /// <summary>
        /// The ID of the computer node the driver runs on (reply).
        /// </summary>
        public uint ComputerID { get; set; }
    }
}
