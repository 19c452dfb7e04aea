using System;
using System.Collections.Generic;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The server's licence: brand, model, modules, capacities and driver classes.
    /// </summary>
    [Serializable]
    public class LicenseInfoMessage : MessageBase
    {
        /// <summary>
        /// Creates an unlicensed message: no modules, capacities or driver classes.
        /// </summary>
        public LicenseInfoMessage()
            : base(eMessageType.mtLicenseInfo)
        {
            this.KeyNumber = string.Empty;
            this.LicenseNumber = string.Empty;
            this.SMANumber = string.Empty;
            this.LicenseModules = new List<Modules>();
            this.LicenseCapacities = new List<LicenseCapacity>();
            this.LicenseDriverClasses = new List<LicenseDriverClass>();
        }

        /// <summary>
        /// The product brands a licence can be issued for.
        /// </summary>
        public enum Brands
        {
            /// <summary>CaldaVan.</summary>
            CaldaVan,

            /// <summary>Access control.</summary>
            AccessControl,

            /// <summary>MASC.</summary>
            Masc,

            /// <summary>LiNC-PLUS.</summary>
            LincPlus,
        }

        /// <summary>
        /// The licensed product models (values of Model).
        /// </summary>
        public static class Models
        {
            /// <summary>The access-control-only model.</summary>
            public const int AccessControl = 1;
        }

        /// <summary>
        /// Optional modules a licence can include.
        /// </summary>
        public enum Modules
        {
            /// <summary>Access management.</summary>
            AccessControl,

            /// <summary>Video.</summary>
            Video,
        }

        /// <summary>
        /// Licensed capacities.
        /// </summary>
        public enum Capacities
        {
            /// <summary>Connected clients.</summary>
            Clients,

            /// <summary>Card readers.</summary>
            Readers,

            /// <summary>I/O points.</summary>
            IoNodes,

            /// <summary>Cameras.</summary>
            Cameras,
        }

        /// <summary>
        /// One licensed capacity and its use.
        /// </summary>
        [Serializable]
        public class LicenseCapacity
        {
            /// <summary>The capacity.</summary>
            public Capacities Capacity { get; set; }

            /// <summary>The licensed amount; int.MaxValue means unlimited.</summary>
            public int AmountLicensed { get; set; }

            /// <summary>The amount in use.</summary>
            public int AmountUsed { get; set; }
        }

        /// <summary>
        /// The licensed count of one driver class and its use.
        /// </summary>
        [Serializable]
        public class LicenseDriverClass
        {
            /// <summary>The driver class name.</summary>
            public string DriverClass { get; set; }

            /// <summary>The licensed amount.</summary>
            public int AmountLicensed { get; set; }

            /// <summary>The amount in use.</summary>
            public int AmountUsed { get; set; }
        }

        /// <summary>
        /// The licensed brand.
        /// </summary>
        public Brands Brand { get; set; }

        /// <summary>
        /// The licensed model, one of the Models constants (0 for the full product).
        /// </summary>
        public int Model { get; set; }

        /// <summary>
        /// The number of the licence key.
        /// </summary>
        public string KeyNumber { get; set; }

        /// <summary>
        /// The licensed modules.
        /// </summary>
        public List<Modules> LicenseModules { get; set; }

        /// <summary>
        /// True when a valid licence is installed.
        /// </summary>
        public bool LicenseValid { get; set; }

        /// <summary>
        /// The licence number.
        /// </summary>
        public string LicenseNumber { get; set; }

        /// <summary>
        /// True when the licence expires.
        /// </summary>
        public bool LicenseCanExpire { get; set; }

        /// <summary>
        /// The licence expiry date.
        /// </summary>
        public DateTime LicenseExpiration { get; set; }

        /// <summary>
        /// True when a valid support and maintenance agreement is installed.
        /// </summary>
        public bool SMAValid { get; set; }

        /// <summary>
        /// The support and maintenance agreement number.
        /// </summary>
        public string SMANumber { get; set; }

        /// <summary>
        /// The support and maintenance agreement expiry date.
        /// </summary>
        public DateTime SMAExpiration { get; set; }

        /// <summary>
        /// The licensed capacities.
        /// </summary>
        public List<LicenseCapacity> LicenseCapacities { get; set; }

        /// <summary>
        /// The licensed driver classes.
        /// </summary>
        public List<LicenseDriverClass> LicenseDriverClasses { get; set; }
    }
}
